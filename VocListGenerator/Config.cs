/*
 * Reads a text file of "file=name" lines into a list of two-field pairs, then exposes the names,
 * the files and the list itself, and can append a new pair to the file. Main builds one on
 * include.txt and prints every name, then every file. AddSource only writes to disk, so a new pair
 * shows up in the list after the next ReadConfig.
 */
using System;
using System.Collections.Generic;

namespace VocListGenerator
{
    class Config
    {
        public String file
        {
            get;
            set;
        }

        public int NombreSource
        {
            get { return sources.Count; }
        }

        /// <summary>
        /// Each entry holds the file part at index 0 and the name part at index 1.
        /// </summary>
        private List<String[]> sources;

        public Config(String path)
        {
            file = path;
            sources = new List<String[]>();
            ReadConfig();
        }

        /// <summary>
        /// The list is cleared first, so a second call does not duplicate entries and a missing
        /// file leaves it empty. Read errors are printed, not thrown.
        /// </summary>
        public void ReadConfig()
        {
            sources.Clear();
            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\" + file))
            {
                try
                {
                    using (System.IO.StreamReader fichier = new System.IO.StreamReader(file))
                    {
                        String ligne;
                        bool first = true;

                        // Same last-line handling as the handler: the final line is added after
                        // the loop; an empty file and a line without '=' add nothing.
                        while ((ligne = fichier.ReadLine()) != null && fichier.Peek() != -1)
                        {
                            if (first && ligne.Contains("="))
                            {
                                // Only the text before the first '=' and between the first and
                                // second '=' is kept: "a.txt=Leçon 1" gives {"a.txt", "Leçon 1"},
                                // and "a=b=c" drops "c".
                                String[] tmp = new String[2];
                                tmp[0] = ligne.Split('=')[0];
                                tmp[1] = ligne.Split('=')[1];
                                sources.Add(tmp);
                            }
                            else
                                first = true;
                            // A carriage return right after a line means an empty line follows;
                            // first is then false and that line is passed over.
                            if (fichier.Peek() == 13)
                                first = false;
                        }

                        if (ligne != null && ligne.Contains("="))
                        {
                            String[] t = new String[2];
                            t[0] = ligne.Split('=')[0];
                            t[1] = ligne.Split('=')[1];
                            sources.Add(t);
                        }

                        fichier.Close();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Yields the name part of each pair, in file order.
        /// </summary>
        public IEnumerable<String> GetLogicName
        {
            get 
            {
                String[][] src = sources.ToArray();
                for (int i = 0; i < sources.Count; i++)
                {
                    yield return src[i][1];
                }
            }
        }

        public IEnumerable<String> GetPhysicalName
        {
            get
            {
                String[][] src = sources.ToArray();
                for (int i = 0; i < sources.Count; i++)
                {
                    yield return src[i][0];
                }
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so callers see whatever a later ReadConfig puts in
        /// it.
        /// </summary>
        public ICollection<String[]> GetListSources()
        {
            return sources;
        }

        /// <summary>
        /// Writes nothing when the config file does not exist. The leading line break puts the pair
        /// on its own line, and the in-memory list is not updated.
        /// </summary>
        public void AddSource(String path, String name)
        {
            if (System.IO.File.Exists(file))
            {
                using (System.IO.StreamWriter fichier = System.IO.File.AppendText(System.Environment.CurrentDirectory + "\\" + file))
                {
                    fichier.Write("\r\n" + path + "=" + name);
                    fichier.Flush();
                    fichier.Close();
                }
            }
        }

        public static void Main(String[] args)
        {
            Console.WriteLine("test");
            Config t = new Config("include.txt");
            foreach (String truc in t.GetLogicName)
            {
                Console.WriteLine(truc);
            }
            foreach (String truc in t.GetPhysicalName)
            {
                Console.WriteLine(truc);
            }
        }
    }
}
