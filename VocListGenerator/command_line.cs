/*
 * Reads command-line switches for a vocabulary exercise generator, then drives a
 * GestionnaireVocabulaire through a fixed sequence. It sets the declaration file, prints the
 * module names it lists, marks every listed module as a used source and writes the exercise file.
 * The manager is built before parsing so that -c can act on it at once. A missing declaration file
 * ends the program before any module is read.
 */
using System;

namespace VocListGenerator
{
    class command_line
    {
        static void Main(string[] args)
        {
            // Stays -1 when -n is absent or its value does not parse as an integer.
            int nbWords = -1;

            // The help text lists 0, 1 and 2. Any other integer that parses is passed on
            // unchanged.
            int type = 0;

            string arg_exname = "default_exercice";

            GestionnaireVocabulaire Gest = new GestionnaireVocabulaire("include.txt");

            string arg_filename = VocListHandler.CONFIG_FILE;

            for (int i = 0; i < args.Length; i++)
            {
                // Each switch reads its value from args[i + 1] without skipping it, so a value
                // beginning with "-" is parsed again as a switch; a switch given last gets null and
                // keeps its default. An empty argument or a lone "-" is no switch.
                string valeur = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i].Length > 1 && args[i].Substring(0, 1).Equals("-"))
                {
                    // Only the second character picks the switch, so "-file" acts the same as
                    // "-f".
                    switch (args[i].Substring(1,1))
                    {
                        case "f" :
                            // File.Exists returns false for null, so a trailing -f or a missing
                            // path falls back to "include.txt" rather than the default config
                            // file.
                            if (System.IO.File.Exists(valeur))
                                arg_filename = valeur;
                            else
                                arg_filename = "include.txt";
                            break;
                        case "n" :
                            if (!Int32.TryParse(valeur, out nbWords))
                                nbWords = -1;
                            break;
                        case "e" :
                            arg_exname = valeur ?? arg_exname;
                            break;
                        case "t" :
                            if (!Int32.TryParse(valeur, out type))
                                type = 0;
                            break;
                        case "c" :
                            // Cleaning happens during parsing, before SetIncludeFile, whatever the
                            // position of -c among the switches.
                            Gest.CleanConfigFile();
                            break;
                        case "h" :
                            // Unlike an unknown switch, -h prints help and lets the run continue.
                            PrintHelp();
                            break;
                        default :
                            PrintHelp();
                            Environment.Exit(0);
                            break;
                    }
                }
            }

            // The program exits with code 0 here, the same as after an unknown switch.
            if (!System.IO.File.Exists(arg_filename))
            {
                Console.WriteLine("Erreur le fichier " + arg_filename + " n'existe pas");
                Environment.Exit(0);
            }

            Gest.SetIncludeFile(arg_filename);

            foreach (string moduleName in Gest.ListModule())
            {
                Console.WriteLine("module utilise : {0}", moduleName);
            }

            Console.WriteLine("nb mots : "+nbWords.ToString());

            foreach (string module in Gest.ListModule())
            {
                // Every module is registered as a source before the dump, so all listed files feed
                // the exercise.
                Gest.SetUsedSourceByName(module);
            }

            // ".txt" is appended, so "-e lecon3" writes "lecon3.txt".
            Gest.DumpExerciceIntoFile(nbWords, type, arg_exname + ".txt");
        }

        public static void PrintHelp()
        {
            string[] help = {"Usage : vocgen.exe [-f <fichier_de_declaration>] [-n <nombre_de_mots>] [-e <nom_de_l'exercice>] [-t <type>] [-c]",
                                "-f : fichier_de_declaration est un fichier texte contenant les chemins d'accès des fichiers de vocabulaire à utiliser (un chemin par ligne). Par défaut 'include.txt' est utilisé.",
                                "-n : permet de spéficier le nombre de mots à utiliser. Si ce paramètre n'est pas specifié tous les mots seront utilisés.",
                                "-e : nom_de_l'exercice permet de donner le nom (sans extension) du fichier généré. Par defaut ce nom est 'default_exercice'.",
                                "-t : type de l'exercice. Par defaut le type est Kanjis (0).\n0 : Kanjis\n1 : Pronciation\n2: Traduction",
                                "-c : commutateur servant à nettoyer le fichier 'include.txt'"};
            // Each help entry is followed by a blank line.
            foreach (string str in help)
            {
                Console.WriteLine(str);
                Console.WriteLine();
            }
        }
    }
}
