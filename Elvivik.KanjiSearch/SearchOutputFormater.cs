/*
 * Turns the results gathered by SearchKanji into text. SearchKanji.Print calls PrintList or
 * PrintCustom according to the stored behavior, and SearchTextFormater reads that instance's
 * counters and pairs directly, decodes the flag bits and shifts each number back right by 5. Both
 * methods flush and then close the writer they receive, so the caller cannot write to it
 * afterwards.
 */
using System;
using System.IO;

namespace Elvivik.KanjiSearch
{
    // Classe abstraite qui sert d'interface typée entre SearchKanji et le programme principal qui utilise la librairie
    public abstract class SearchOutputFormater
    {
        /// <summary>
        /// Called by SearchKanji.Print for LISTE_SIMPLE, while PrintCustom is called for
        /// GESTION_COMPOSES.
        /// </summary>
        public abstract void PrintList(TextWriter output);
        public abstract void PrintCustom(TextWriter output);
    }

    // Textformater est aussi une interface typée, mais il ne sera jamais décentralisé (on ne pensera pas remplacer rédéfinir
    // cet interface) du coup il peut faire appel directement a SearchKanji (en lien cible)
    internal class SearchTextFormater : SearchOutputFormater
    {
        /// <summary>
        /// The instance whose internal results are printed; set once by SearchKanji's constructors.
        /// </summary>
        private SearchKanji searchModule;

        internal SearchTextFormater(SearchKanji sk)
        {
            searchModule = sk;
        }

        public override void PrintList(TextWriter output)
        {
            output.Write("{0} kanjis trouvés. {1} non trouvé(s).",
                         searchModule.found,
                         searchModule.not_found);

            foreach(var value in searchModule.pairs)
            {
                // A found value has bits 0 and 1 clear because of the shift, so these tests only
                // match the bare flag values 1 and 2.
                Boolean NOT_FOUND = ((value.Value & (Int64)SearchKanji.Marker.NOT_FOUND) == (Int64)SearchKanji.Marker.NOT_FOUND);
                Boolean BAD_FORMAT = ((value.Value & (Int64)SearchKanji.Marker.BAD_FORMAT) == (Int64)SearchKanji.Marker.BAD_FORMAT);
                Object res = null;

                if(NOT_FOUND)
                    res = "non trouvé";

                if(BAD_FORMAT)
                    res = "mauvais format";

                // Shifting right drops the flag bits: 3940 >> 5 gives 123.
                if(!NOT_FOUND && !BAD_FORMAT)
                    res = (value.Value >> 5);

                output.WriteLine();
                output.Write(value.Key + " " + res.ToString());
            }
            output.Flush();
            output.Close();
        }

        public override void PrintCustom(TextWriter output)
        {
            output.Write("{0} kanjis trouvés. {1} non trouvé(s).",
                         searchModule.found,
                         searchModule.not_found);

            foreach(var value in searchModule.pairs)
            {
                Boolean NOT_FOUND = ((value.Value & (Int64)SearchKanji.Marker.NOT_FOUND) == (Int64)SearchKanji.Marker.NOT_FOUND);
                Boolean BAD_FORMAT = ((value.Value & (Int64)SearchKanji.Marker.BAD_FORMAT) == (Int64)SearchKanji.Marker.BAD_FORMAT);
                // Set on an entry whose kanji directly followed another found kanji in the input.
                Boolean PREV_IS_KANJI = ((value.Value & (Int64)SearchKanji.Marker.PREV_IS_KANJI) == (Int64)SearchKanji.Marker.PREV_IS_KANJI);
                Object res = null;

                if(NOT_FOUND)
                    res = "non trouvé";

                if(BAD_FORMAT)
                    res = "mauvais format";

                if(!NOT_FOUND && !BAD_FORMAT)
                    res = (value.Value >> 5);

                // An entry marked as following a kanji continues the current line after a tab; any
                // other entry starts a new line.
                if(PREV_IS_KANJI)
                    output.Write('\t');
                else
                    output.WriteLine();
                output.Write(value.Key + " " + res.ToString());
            }
            output.Flush();
            output.Close();
        }
    }
}
