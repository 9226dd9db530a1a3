/*
 * Keeps a list of registered word sources, each holding a file, a name and a used flag, filled
 * from the "file=name" lines of CONFIG_FILE. It turns the used sources into a random numbered
 * exercise with a matching correction file. load reads the config into the list, then appends the
 * lines of every used source to the vocabulary. GetSuffledList3 calls load, draws from that
 * vocabulary and empties it, so each draw starts again from the files. Selection works by flipping
 * the used flag, and Reload rebuilds the list from the file while keeping those flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace VocListGenerator
{
    /// <summary>
    /// One registered source: its file path, its logical name (empty for anonymous sources) and
    /// whether the next load reads it.
    /// </summary>
    class RegisteredValue
    {
        public String file;
        public String name;
        public bool used;

        public RegisteredValue(String file, String name, bool used)
        {
            this.file = file;
            this.name = name;
            this.used = used;
        }

        public RegisteredValue(String file, String name)
            : this(file,name,false)
        { }
    }

    public class VocListHandler
    {
        /// <summary>
        /// Relative path of the config file, shared by every instance and read again by each load.
        /// </summary>
        public static String CONFIG_FILE = "include.txt";

        List<RegisteredValue> namedSources = new List<RegisteredValue>();
        /// <summary>
        /// Each entry is one word line split on '@': index 0 is the kanji, 1 the reading and 2 the
        /// French. The list is emptied after each draw.
        /// </summary>
        List<String[]> vocabulary = new List<String[]>();
        /// <summary>
        /// le constructeur
        /// </summary>
        public VocListHandler()
        {
            // Fills namedSources from the config file; a later load adds only the entries that are
            // not registered yet.
            load();
        }

        /// <summary>
        /// liste les noms légaux des sources
        /// </summary>
        /// <returns>un pointeur sur le tableau des noms légaux des sources</returns>
        public virtual String[] ListModule()
        {
            // Names come out in registration order; anonymous sources give an empty string.
            String[] result;
            result = new String[namedSources.Count];
            int i = 0;
            foreach (RegisteredValue rv in namedSources)
            {
                result[i] = rv.name;
                i++;
            }
            return result;
        }

        /// <summary>
        /// Fills the result from the end, so the first word drawn lands in the last slot. A count
        /// below zero or above the vocabulary size means all words; with 4 loaded words and 10
        /// asked, 4 come back.
        /// </summary>
        public String[][] GetSuffledList3(int number)
        {
            load();
            if (number < 0 || number > vocabulary.Count)
            {
                number = vocabulary.Count;
            }
            String[][] result = new String[number][];
            Random random = new Random((int)DateTime.Now.ToFileTimeUtc());
            for (int j = number; j > 0; j--)
            {
                int rand = random.Next(vocabulary.Count);
                String[] elem = vocabulary[rand];
                vocabulary.RemoveAt(rand);
                result[j-1] = elem;
            }
            // Emptying the vocabulary keeps the next call's load from adding the same lines a
            // second time.
            vocabulary.Clear();
            return result;
        }

        public virtual void DumpExerciceIntoFile(int number,int type, String filename)
        {
           String[][] listTirage = GetSuffledList3(number);

           System.IO.StreamWriter fichierGen = new System.IO.StreamWriter(filename);
           // The last four characters are cut off, whatever they are: "exo.txt" gives
           // "exo_correction.txt". Both writers overwrite existing files.
           System.IO.StreamWriter fichierCor = new System.IO.StreamWriter(filename.Substring(0, filename.Length - 4) + "_correction.txt");

           for (int i = 0; i < listTirage.GetLength(0); i++)
           {
               fichierGen.WriteLine((i + 1) + ". " + listTirage[i][type]);
               // The correction starts with the asked field and goes round the other two: type 2
               // writes fields 2, 0, 1.
               fichierCor.WriteLine((i + 1) + ". " + listTirage[i][type] + " " + listTirage[i][(type + 1) % 3] + " " + listTirage[i][(type + 2) % 3]);
           }

           fichierGen.Flush();
           fichierGen.Close();
           fichierCor.Flush();
           fichierCor.Close();
        }

        public virtual void DumpExerciceIntoFile(int number, ExerciceType ext,String filename)
        {
            DumpExerciceIntoFile(number, (int)ext, filename);
        }

        /// <summary>
        /// charge le vocabulaire dans la mémoire
        /// </summary>
        private void load()
        {
            String ligne;
            bool first;

            // A missing config file is created empty, so a first run finds no sources and no
            // words. Read errors are printed, and loading goes on.
            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\" + VocListHandler.CONFIG_FILE))
            {
                try
                {
                    using (System.IO.StreamReader fichier = new System.IO.StreamReader(VocListHandler.CONFIG_FILE))
                    {
                        first = true;
                        // The loop stops one line early because Peek is -1 on the last line; that
                        // line is added after the loop. On an empty file ligne is null there and
                        // nothing is added.
                        while ((ligne = fichier.ReadLine()) != null && fichier.Peek() != -1)
                        {
                            if (first)
                                AddConfigSource(ligne);
                            else
                                first = true;
                            // A carriage return next means an empty line follows; clearing first
                            // makes the next pass skip it.
                            if (fichier.Peek() == 13)
                                first = false;
                        }
                        if (ligne != null)
                            AddConfigSource(ligne);
                        fichier.Close();
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                }
            }
            else
                System.IO.File.Create(VocListHandler.CONFIG_FILE).Close();

            // Only sources whose used flag is set are read; files that do not exist are passed
            // over silently.
            foreach (RegisteredValue rv in namedSources)
            {
                if (rv.used)
                {
                    String cible = System.Environment.CurrentDirectory + "\\" + rv.file;

                    if (System.IO.File.Exists(cible))
                    {
                        try
                        {
                            using (System.IO.StreamReader fichier = new System.IO.StreamReader(cible))
                            {
                                first = true;

                                while ((ligne = fichier.ReadLine()) != null)
                                {
                                    if (first)
                                    {
                                        // Lines with an empty first field are not added, so every
                                        // word kept has a kanji part.
                                        if (ligne.Split('@')[0] != "")
                                            vocabulary.Add(ligne.Split('@'));
                                    }
                                    else
                                        first = true;
                                    if (fichier.Peek() == 13)
                                        first = false;
                                }
                                if (ligne != null && ligne.Split('@')[0] != "")
                                    vocabulary.Add(ligne.Split('@'));
                                fichier.Close();
                            }
                        }
                        catch (Exception e)
                        {
                            System.Console.WriteLine(e.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// inscrit une ligne "fichier=nom" du fichier de configuration, sauf si elle est déjà
        /// inscrite ; une ligne sans '=' est ignorée
        /// </summary>
        private void AddConfigSource(String ligne)
        {
            String[] pair = ligne.Split('=');
            if (pair.Length > 1 && !namedSources.Exists(rv => rv.file == pair[0] && rv.name == pair[1]))
                namedSources.Add(new RegisteredValue(pair[0], pair[1]));
        }

        /// <summary>
        /// Appends a "file=name" line on its own line, and only when the config file already
        /// exists. The registered list changes only at the next load, through GetSuffledList3 or
        /// Reload.
        /// </summary>
        public virtual void AddPermanentSource(String filename, String name)
        {
            if (System.IO.File.Exists(VocListHandler.CONFIG_FILE))
            {
                using (System.IO.StreamWriter fichier = System.IO.File.AppendText(System.Environment.CurrentDirectory + "\\" + VocListHandler.CONFIG_FILE))
                {
                    fichier.Write("\r\n" + filename + "=" + name);
                    fichier.Flush();
                    fichier.Close();
                }
            }
        }

        /// <summary>
        /// Marks every registered entry whose name matches, so several files sharing one name are
        /// all used; unknown names change nothing.
        /// </summary>
        public virtual void SetUsedSourceByName(String[] names)
        {
            foreach (String name in names)
            {
                foreach (RegisteredValue rv in namedSources)
                {
                    if (rv.name == name)
                        rv.used = true;
                }
            }
        }
        public virtual void SetUsedSourceByName(String name)
        {
            foreach (RegisteredValue rv in namedSources)
            {
                // CompareTo is culture-sensitive, unlike the == test in the array version.
                if (name.CompareTo(rv.name) == 0)
                    rv.used = true;
            }
        }

        /// <summary>
        /// Registers a file with an empty name, already marked used. It is not written to the
        /// config, so Reload drops it.
        /// </summary>
        public virtual void AddAnonSource(String name)
        {
            namedSources.Add(new RegisteredValue(name,"",true));
        }

        /// <summary>
        /// Clears every used flag; the entries stay registered.
        /// </summary>
        public virtual void ResetAllSource()
        {
            foreach (RegisteredValue rv in namedSources)
            {
                rv.used = false;
            }
        }

        /// <summary>
        /// Rewrites the config to keep only lines whose file exists relative to the current
        /// directory. Among those, it keeps the first line for each distinct file content, compared
        /// by MD5 hash. Lines naming a missing file, including empty lines, are dropped.
        /// </summary>
        public virtual void CleanConfigFile()
        {
            List<String> founded = new List<String>();
            //ouverture
            if (System.IO.File.Exists(CONFIG_FILE))
            {
                using(System.IO.StreamReader fichier = new System.IO.StreamReader(CONFIG_FILE))
                {
                    System.IO.StreamWriter fichierWr = new System.IO.StreamWriter(CONFIG_FILE+"_tmp");
                    System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                    
                    String ligne;

                    //On traite ligne par ligne
                    while((ligne = fichier.ReadLine()) != null)
                    {
                        //on récupère le nom du fichier
                        String fichierName = ligne.Split('=')[0];
                        //S'il existe
                        if (System.IO.File.Exists(fichierName))
                        {
                            //calcul la somme de controle
                            byte[] signature = md5.ComputeHash(System.IO.File.ReadAllBytes(fichierName));

                            //on la convertie en chaine
                            String signatureStr = ByteArrayToString(signature);
                            //on regarde si l'on a déjà ajouté le fichier
                            if (!founded.Contains(signatureStr))
                            {
                                //si non ça va on l'ajoute
                                fichierWr.WriteLine(ligne);
                                founded.Add(signatureStr);
                            }
                        }
                    }

                    fichier.Close();
                    fichierWr.Flush();
                    fichierWr.Close();
                    // The filtered copy replaces the original only after both readers and the
                    // writer are closed; no backup file is kept.
                    System.IO.File.Replace(CONFIG_FILE + "_tmp", CONFIG_FILE, null);
                }
            }
        }


        /// <summary>
        /// converti un tableau d'octet en string
        /// </summary>
        /// <param name="ByteArray">le tableau d'octet à convertir</param>
        /// <returns>la string correspondante</returns>
        private static String ByteArrayToString(byte[] ByteArray)
        {
            // Writes each byte as a decimal number with no separator: {1, 23} gives "123".
            StringBuilder sb = new StringBuilder();

            foreach (byte Byte in ByteArray)
            {
                sb.Append(Byte);
            }

            return sb.ToString();
        }

        /// <summary>
        /// recharge les sources
        /// </summary>
        public virtual void Reload()
        {
            // The old entries are kept aside because load creates new ones with the flag cleared.
            RegisteredValue[] tmp = new RegisteredValue[namedSources.Count];
            namedSources.CopyTo(tmp);
            namedSources.Clear();
            load();
            foreach (RegisteredValue rv in namedSources)
            {
                // load creates new objects, so an old entry is matched by its file and name.
                if (Array.Exists(tmp, old => old.used && old.file == rv.file && old.name == rv.name))
                    rv.used = true;
            }

            foreach (RegisteredValue rv in tmp)
            {
                rv.used = false;
            }
        }
    }
}
