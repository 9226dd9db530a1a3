using System;
using Elvivik.KanjiSearch;

namespace SearchURL
{
    // Exemple : liste les numéros (dic_ref) des kanji d'une page web, avec les données intégrées.
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage : SearchURL.exe <url> <dr_type>");
                return;
            }
            new SearchKanji().SearchURL(args[0], args[1], Console.Out);
        }
    }
}
