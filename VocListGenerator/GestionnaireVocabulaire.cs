/*
 * Builds Japanese vocabulary exercises from word files chosen by logical name. A Config object
 * supplies "file=name" pairs, and a name-to-file map is built from them. SetUsedSourceByName and
 * AddAnonSource put file paths in the selection list. DumpExerciceIntoFile loads the selected
 * files into Word objects, draws a random subset with Shuffle, and appends a question file and a
 * correction file. Reload and SetIncludeFile rebuild the map from the config file and empty the
 * selection, so sources must be selected again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace VocListGenerator
{
    /// <summary>
    /// DumpExerciceIntoFile switches on these numeric values, and the base class also uses them as
    /// the field index in a word line.
    /// </summary>
    public enum ExerciceType
    {
        KANJI = 0,
        HIRAGANA = 1,
        FRANCAIS = 2
    }

    /// <summary>
    /// The parameterless base constructor runs first and reads the base class's CONFIG_FILE,
    /// whatever path is passed here.
    /// </summary>
    public class GestionnaireVocabulaire : VocListHandler
    {
        private Config config = null;
        /// <summary>
        /// Physical file paths, relative to the current directory, that load reads in order.
        /// </summary>
        public ArrayList modulesUtilises;
        /// <summary>
        /// Maps a logical name to its file; when a name appears twice in the config, the later pair
        /// wins.
        /// </summary>
        private Dictionary<String, String> logicToPhysic;

        private List<Word> listeMots;


        public GestionnaireVocabulaire(String config_file_path)
        {
            init(config_file_path);
        }

        /// <summary>
        /// Replaces the config, the selection, the map and the word list, so anything selected
        /// before is dropped.
        /// </summary>
        private void init(String path)
        {
            config = new Config(path);
            modulesUtilises = new ArrayList();
            logicToPhysic = new Dictionary<string, string>();
            listeMots= new List<Word>();
            //parcours la liste des fichiers enregistré
            foreach (String[] pair in config.GetListSources())
            {
                //inscrit les nom des fichier
                logicToPhysic[pair[1]] = pair[0];
            }
        }

        public void SetIncludeFile(String path)
        {
            init(path);
        }

        public static ICollection<object> Shuffle(ICollection<object> collecOfWord)
        {
            return Shuffle(collecOfWord, collecOfWord.Count);
        }

        /// <summary>
        /// Draws without replacement from a copy, so the input is left unchanged. A count below
        /// zero or above the size means all items; with 5 items and 3 asked, 3 distinct items come
        /// back in drawn order. The result is a List&lt;object&gt;, which DumpExerciceIntoFile
        /// relies on when it casts.
        /// </summary>
        public static ICollection<object> Shuffle(ICollection<object> collecOfWord,int _number)
        {
            int number;

            if (_number < 0 || _number > collecOfWord.Count)
            {
                number = collecOfWord.Count;
            }
            else
            {
                number = _number;
            }

            List<object> _vocabulary = new List<object>(collecOfWord);
            List<object> result = new List<object>();

            Random random = new Random((int)DateTime.Now.ToFileTimeUtc());
            for (int j = number; j > 0; j--)
            {
                int rand = random.Next(_vocabulary.Count);
                object elem = _vocabulary[rand];
                _vocabulary.RemoveAt(rand);
                result.Add(elem);
            }
            return result;
        }

        public static void Main(String[] args)
        {
            new GestionnaireVocabulaire("include.txt");
        }

        public override String[] ListModule()
        {
            String[] result;
            result = new String[config.NombreSource];
            int i = 0;
            foreach (String name in config.GetLogicName)
            {
                result[i] = name;
                i++;
            }
            return result;
        }

        public override void AddPermanentSource(String filename, String name)
        {
            config.AddSource(filename, name);
        }

        /// <summary>
        /// Names missing from the map are ignored, and a file already in the selection is not added
        /// twice.
        /// </summary>
        public override void SetUsedSourceByName(String[] names)
        {
            String physicalName = "";

            foreach (String name in names)
            {
                // physicalName is used only after ContainsKey confirms the name, so the value left
                // by a failed lookup does not matter.
                logicToPhysic.TryGetValue(name, out physicalName);
                //si c'est une clé valide et que le module n'est pas deja chargé

                if (logicToPhysic.ContainsKey(name) && !modulesUtilises.Contains(physicalName))
                {
                    //l'ajoute à la liste des modules à charger                   
                    modulesUtilises.Add(physicalName);
                }
            }
        }

        public override void SetUsedSourceByName(String name)
        {
            SetUsedSourceByName(new String[] { name });
        }

        /// <summary>
        /// The path is added as given, with no check against the map and none for duplicates; load
        /// resolves it against the current directory.
        /// </summary>
        public override void AddAnonSource(String path)
        {
            // ajoute le nom du fichier dans la liste pour prise en compte
            modulesUtilises.Add(path);
        }

        public override void ResetAllSource()
        {
            // vide la liste des modules utilisés
            modulesUtilises.Clear();
        }

        public override void DumpExerciceIntoFile(int number, int type, String filename)
        {
            //sélectionne le chargement des mots simples si l'exercice concerne les kanjis ou l'hiragana
            if (type == (int)ExerciceType.KANJI || type == (int)ExerciceType.HIRAGANA)
            {
                load(true);
            }
            //sinon charge toute la liste
            else
            {
                load(false);
            }

            List<Object> tmp = new List<Object>();
            foreach (Word w in listeMots)
            {
                tmp.Add(w);
            }
            // The count is capped at the number of loaded words. A negative count passes through
            // to Shuffle, which then takes every word.
            int _number =(number < 0) ? 0 : number;
            _number = number > listeMots.Count ? listeMots.Count : number;
            tmp = Shuffle(tmp, _number) as List<Object>;

            Console.WriteLine("dump -- nombre de mots chargés : {0}", listeMots.Count);
            Console.WriteLine("dump -- nombre de mots dumpés : {0}", tmp.Count);
            Console.WriteLine("dump -- nombre de sources : {0}", modulesUtilises.Count);

            //ouvre les fichier en écriture
            String corFilename = filename + "correction.txt";
            // "exo.txt" gives "exo_correction.txt"; a name without the .txt ending, such as "exo",
            // gives "exocorrection.txt".
            int Length = filename.Length;
            if (Length >= 5 && filename.Substring(Length - 4, 4).Equals(".txt"))
            {
                corFilename = filename.Substring(0, Length - 4);
                corFilename += "_correction.txt";
            }

            // Both files are opened in append mode, so repeated dumps to one name pile up, each
            // starting again at number 1.
            using(System.IO.StreamWriter fichierGen = new System.IO.StreamWriter(System.IO.File.Open(filename, System.IO.FileMode.Append)))
            using(System.IO.StreamWriter fichierCor = new System.IO.StreamWriter(System.IO.File.Open(corFilename, System.IO.FileMode.Append)))
            {
                int j = 1;
                foreach(Word w in tmp)
                {
                    switch (type)
                    {
                        case (int)ExerciceType.KANJI:
                            fichierGen.WriteLine(j + ". " + w.GetKanji());
                            break;
                        case (int)ExerciceType.HIRAGANA:
                            fichierGen.WriteLine(j + ". " + w.GetPronciation());
                            break;
                        case (int)ExerciceType.FRANCAIS:
                            fichierGen.WriteLine(j + ". " + w.GetFrançais());
                            break;
                        default:
                            fichierGen.WriteLine(j + ". " + w.GetKanji());
                            break;
                    };

                    // The correction line always lists kanji, reading and French, whatever the
                    // exercise type.
                    fichierCor.WriteLine(j + ". " + w.GetKanji() + " " + w.GetPronciation() + " " + w.GetFrançais());
                    j++;
                }

                fichierGen.Flush();
                fichierGen.Close();
                fichierCor.Flush();
                fichierCor.Close();
            }
        }

        public override void DumpExerciceIntoFile(int number, ExerciceType ext, String filename)
        {
            DumpExerciceIntoFile(number, (int)ext, filename);
        }

        /// <summary>
        /// Works on the base class's CONFIG_FILE, not on the path this object was built with.
        /// </summary>
        public override void CleanConfigFile()
        {
            base.CleanConfigFile();
        }

        /// <summary>
        /// charge le vocabulaire
        /// </summary>
        private void load()
        {
            load(true);
        }

        /// <summary>
        /// charge le vocabulaire
        /// </summary>
        /// <param name="kanjiOnly">active que le chargement des mots</param>
        private void load(bool kanjiOnly)
        {
            // Words from every selected file go into one list, rebuilt on each call. A selected
            // file that does not exist is skipped, and only its messages are printed.
            listeMots.Clear();
            //liste les fichiers à charger
            foreach (String fileName in modulesUtilises)
            {
                String Cible = System.Environment.CurrentDirectory + "\\" + fileName;
                int num = 0;
                Console.WriteLine("module : {0}", fileName);
                Console.WriteLine("fichier cible : {0}", Cible);
                if (System.IO.File.Exists(Cible))
                {
                    using (System.IO.StreamReader fichier = new System.IO.StreamReader(Cible))
                    {
                        try
                        {
                            String ligne;
                            bool first = true;

                            while ((ligne = fichier.ReadLine()) != null)
                            {
                                if (first)
                                {
                                    if (kanjiOnly)
                                    {
                                        if (ligne.Split('@')[0] != "")
                                        {
                                            // A line is "kanji@reading@French": "水@みず@eau" yields
                                            // kanji "水", reading "みず" and French "eau". With
                                            // kanjiOnly, lines whose first field is empty are left
                                            // out.
                                            String[] tmp = ligne.Split('@');
                                            Word w = new Word(tmp[2], tmp[0], tmp[1]);
                                            listeMots.Add(w);
                                        }
                                    }
                                    else
                                    {
                                        String[] tmp = ligne.Split('@');
                                        Word w = new Word(tmp[2], tmp[0], tmp[1]);
                                        listeMots.Add(w);
                                    }
                                    // num counts the lines handled so far, so the error message
                                    // gives how many lines were read before the failing one.
                                    num++;
                                }
                                else
                                    first = true;
                                // A carriage return next means an empty line follows, and the next
                                // pass skips it through the else branch.
                                if (fichier.Peek() == 13)
                                    first = false;
                            }
                            fichier.Close();
                        }
                        catch (Exception)
                        {
                            String msg = String.Format("Une erreur à lieu lors de la lecture du fichier {0}\n\tligne : {1}", Cible, num);
                            Console.WriteLine(msg);
                            // A line with fewer than three '@' fields ends up here. The reading
                            // stops, and the exception reaches the caller of DumpExerciceIntoFile.
                            throw new LoadingException(msg);
                        }
                    }
                }
                Console.WriteLine("load -- nombre de mot : {0}", listeMots.Count);
            }
        }

        /// <summary>
        /// Unlike init, this keeps the same Config object and rereads its file before rebuilding
        /// the map; the selection and the loaded words are emptied.
        /// </summary>
        public override void Reload()
        {
            Console.WriteLine("reload --");
            /// on purge tout
            modulesUtilises.Clear();
            listeMots.Clear();
            logicToPhysic.Clear();

            ///on relit le fichier de config
            config.ReadConfig();

            ///on recré les signature
            //parcours la liste des fichiers enregistré
            foreach (String[] pair in config.GetListSources())
            {
                //inscrit les nom des fichier
                logicToPhysic[pair[1]] = pair[0];
            }
        }
    }
}
