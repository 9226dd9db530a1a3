/*
 * Looks up each kanji of a text in a kanjidic2 XML document and reports the reference number it
 * has under one chosen dictionary type. Search resets the state and LoadWithXPathDoc walks the
 * input, filling pairs and the found and not_found counters. Print then hands these to the
 * attached formatter, which reads them back through the internal fields. SearchURL feeds a
 * downloaded page into the same path, and SearchAndInsert instead rewrites the text with numbers
 * inserted after each run of kanji.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Elvivik.KanjiSearch
{
    /// <summary>
    /// Decides both which formatter method prints the results and whether a repeated kanji is
    /// looked up again; see Search.
    /// </summary>
    public enum Behavior
    {
        LISTE_SIMPLE,
        GESTION_COMPOSES
    }

    public enum Format
    {
        TEXT,
        HTML,
        XML
    }

    public class SearchKanji : IEnumerable
    {
        /// <summary>
        /// Flags kept in the low five bits of each value in pairs, below a found number that is
        /// stored shifted left by 5.
        /// </summary>
        internal enum Marker
        {
            NOT_FOUND = 0x1,	// 0001
            BAD_FORMAT = 0x2,	// 0010
            PREV_IS_KANJI = 0x4 // 0100
        }

        internal Behavior behavior;
        /// <summary>
        /// Counts every matching dic_ref, so one kanji can add more than one.
        /// </summary>
        internal int found = 0;
        internal int not_found = 0;
        private SearchOutputFormater outputFormater;

        /// <summary>
        /// Reads the whole response body as text and searches it like any other input; the
        /// response, reader and stream are closed before the search starts.
        /// </summary>
        public void SearchURL(String url, String dic, TextWriter output, Behavior behav = Behavior.LISTE_SIMPLE)
        {
            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);

            wr.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0)";
            WebResponse ws = wr.GetResponse();
            System.IO.Stream data = ws.GetResponseStream();
            System.IO.StreamReader sr = new System.IO.StreamReader(data);
            string result = sr.ReadToEnd();
            ws.Close();
            sr.Close();
            data.Close();

            Search(result, dic, output, behav);
        }

        public XPathDocument xpathdoc { get; set; }
        public SearchOutputFormater OutputFormater { get { return outputFormater; } set { outputFormater = value; } }

        /// <summary>
        /// Each entry holds a kanji and an encoded value: a number n is stored as n &lt;&lt; 5,
        /// plus 4 when the kanji directly followed another found kanji, while 1 alone means not
        /// found and 2 alone a non-numeric entry; for n = 123 after another kanji, 3936 | 4 = 3940.
        /// </summary>
        internal List<KeyValuePair<char, Int64> > pairs
            = new List<KeyValuePair<char, Int64> >();
        /// <summary>
        /// Kanji already looked up during the current Search; consulted only when duplicates are
        /// not permitted.
        /// </summary>
        private List<char> already_searched = new List<char>();
   
        // Chargement des données de kanjidic2.xml depuis les ressources
        public SearchKanji()
        {
            // Parses the embedded XML resource into an XPathDocument and binds a text formatter to
            // this instance, so Print works without further setup.
            System.IO.StringReader sr = new System.IO.StringReader(Properties.Resources.XML_DATA_DEFAULT);
            XmlReader reader = XmlReader.Create(sr);
            xpathdoc = new XPathDocument(reader);
            outputFormater = new SearchTextFormater(this);
            sr.Dispose();
        }

        /// <summary>
        /// Uses a document the caller has already loaded instead of parsing the resource.
        /// </summary>
        public SearchKanji(XPathDocument xdoc)
        {
            outputFormater = new SearchTextFormater(this);
            xpathdoc = xdoc;
        }

        // Donne à sont Element XPath la valeur par défaut
        public void ResetXPathDocToDefault()
        {
            // Only the document is replaced; the formatter, pairs and counters are left as they
            // were.
            System.IO.StringReader sr =
                    new System.IO.StringReader(Properties.Resources.XML_DATA_DEFAULT);
            XmlReader reader = XmlReader.Create(sr);
            xpathdoc = new XPathDocument(reader);
        }

        /// <summary>
        /// Quotes a value for an XPath expression: single quotes when it has no apostrophe, double
        /// quotes when it has no double quote, otherwise a concat call, so a'b"c becomes
        /// concat('a',"'",'b"c'); null gives an empty literal.
        /// </summary>
        private static String XPathLiteral(String value)
        {
            if(value == null)
                return "''";
            if(!value.Contains("'"))
                return "'" + value + "'";
            if(!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        // Même intervalle exclusif que LoadWithXPathDoc et SearchAndInsert
        public static Boolean IsKanji(char c)
        {
            // Both comparisons are strict, so 0x3400 and 0x9FB3 themselves are not counted.
            return c > 0x3400 && c < 0x9FB3;
        }

        private void LoadWithXPathDoc(String input, String dico,
                                        Boolean permitDuplicates)
        {
            // Only the counters are reset here; Search clears pairs and already_searched before
            // calling this.
            found = 0; not_found = 0;
            
            XPathNavigator nav;
            XPathNodeIterator result;
            String query;
            
            int i;
            // True after a kanji that produced results; a non-kanji character resets it, while a
            // kanji without results or one skipped as a duplicate leaves it unchanged.
            Boolean prev_is_kanji = false;

            nav = xpathdoc.CreateNavigator();

            char[] entree = input.ToCharArray();

            for(i=0;i<entree.Length;i++)
                if(entree[i]>0x3400 && entree[i]<0x9FB3)
                {
                    if(permitDuplicates || already_searched.Contains(entree[i])==false)
                    {
                        already_searched.Add(entree[i]);
                        // The character can sit directly between single quotes because only
                        // characters in the kanji range reach this point; the dictionary name goes
                        // through XPathLiteral.
                        query = String.Format("/kanjidic2/character[literal='{0}']/dic_number/dic_ref[@dr_type={1}]",entree[i].ToString(), XPathLiteral(dico));
                        result = nav.Select(query);

                        Int64 ret;

                        if(result.Count != 0)
                        {
                            while(result.MoveNext())
                            {
                                try
                                {
                                    ret = Convert.ToInt64(result.Current.Value);
                                    // Shifting by 5 leaves the low five bits free for the markers.
                                    ret = ret << 5;
                                    if(prev_is_kanji)
                                        ret = ret | (Int64)SearchKanji.Marker.PREV_IS_KANJI;
                                }
                                catch(System.FormatException)
                                {
                                    // A non-numeric entry is stored as the bare flag, with no
                                    // number.
                                    ret = (Int64)SearchKanji.Marker.BAD_FORMAT;
                                }
                                pairs.Add(new KeyValuePair<char,Int64>(entree[i],ret));
                                found++;
                            }
                            // Set only after a kanji with results, so the next kanji is marked as
                            // following it.
                            prev_is_kanji = true;
                        }
                        else
                        {
                            pairs.Add(new KeyValuePair<char,Int64>(entree[i],(Int64)SearchKanji.Marker.NOT_FOUND));
                            not_found++;
                        }
                    }
                }
                else
                   prev_is_kanji = false;
        }



        /// <summary>
        /// LISTE_SIMPLE looks each kanji up once per call, while GESTION_COMPOSES repeats the
        /// lookup so every occurrence gets its own entry; clearing pairs and already_searched first
        /// keeps an earlier call's results out.
        /// </summary>
        public void Search(String input, String dico, TextWriter output, Behavior BEHAVIOR)
        {
            Format FORMAT = Format.TEXT;
            Boolean permitDuplicates = false;

            if(BEHAVIOR == Behavior.GESTION_COMPOSES)
                permitDuplicates = true;

            behavior = BEHAVIOR;
            pairs.Clear();
            already_searched.Clear();
            
            LoadWithXPathDoc(input, dico, permitDuplicates);
            Print(output, FORMAT);
        }

        /// <summary>
        /// The output method follows the behavior stored by the last Search, and the formatter then
        /// reads pairs and the counters.
        /// </summary>
        public void Print(TextWriter output, Format format)
        {
            switch(behavior)
            {
                case Behavior.LISTE_SIMPLE:
                    outputFormater.PrintList(output);
                    break;
                case Behavior.GESTION_COMPOSES:
                    outputFormater.PrintCustom(output);
                    break;
            }
        }

        /// <summary>
        /// Returns the raw number of the first matching dic_ref, unshifted and without flags, or -1
        /// when there is none or it is not numeric.
        /// </summary>
        public long SearchOneKanji(char kanji, String dico)
        {
            XPathNavigator nav;
            XPathNodeIterator result;
            String query;
            Int64 ret = -1;

            nav = xpathdoc.CreateNavigator();
            query = String.Format("/kanjidic2/character[literal='{0}']/dic_number/dic_ref[@dr_type={1}]",kanji.ToString(),XPathLiteral(dico));
            result = nav.Select(query);

            if(result.Count != 0)
            {
                result.MoveNext();
                try
                {
                    ret = Convert.ToInt64(result.Current.Value);
                }
                catch(System.FormatException)
                {
                    ret = -1;
                }
            }

            return ret;
        }

        /// <summary>
        /// Yields the KeyValuePair entries of the last search with their encoded values.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return pairs.GetEnumerator();
        }

        /// <summary>
        /// Defers the lookup until the kanji is dequeued, using the owner's document and the stored
        /// dictionary type.
        /// </summary>
        protected class Kanji {

            private SearchKanji container;
            private String dictionnaire;
            public char value;

            public Kanji(SearchKanji skm, String dico, char kanji)
            {
                container = skm;
                dictionnaire = dico;
                value = kanji;
            }

            public long GetDicNum()
            {
                return container.SearchOneKanji(value, dictionnaire);
            }

            public override String ToString()
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Holds the current run of consecutive kanji for SearchAndInsert.
        /// </summary>
        protected Queue<Kanji> queue = new Queue<Kanji>();

        /// <summary>
        /// Copies the text to output and, after each run of kanji, writes their numbers in braces
        /// before the next character; for "日本 x" with numbers 12 and 34 the output is 日本{12 34} x
        /// followed by the sentinel.
        /// </summary>
        public void SearchAndInsert(String job, String dico, TextWriter output)
        {
            if(output == null)
                output = Console.Out;

            // The appended NUL acts as a final non-kanji character, so a run at the end of the
            // text is still flushed; it is itself written to output.
            job += '\0';
            queue.Clear();

            foreach(char c in job.ToCharArray())
            {
                if(c > 0x3400 && c < 0x9FB3)
                {
                    queue.Enqueue(new Kanji(this, dico, c));
                    output.Write(c);
                }
                else if(queue.Count != 0)
                {
                    output.Write('{');

                    // Counting down from the queue size lets the separator be left out after the
                    // last number.
                    for(Int32 i = queue.Count ; i > 0 ; i--)
                    {
                        Kanji d = queue.Dequeue();
                        long val = d.GetDicNum();
                        // The -1 from SearchOneKanji, and also 0, are printed as NF.
                        if(val > 0)
                            output.Write(val);
                        else
                           output.Write("NF");
                        if(i  != 1)
                            output.Write(' ');
                    }
                        
                    output.Write('}');
                    output.Write(c);
                }
                else
                    output.Write(c);
            }
            output.Flush();
        }
    }
}
