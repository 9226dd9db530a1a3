/*
 * Tests SearchKanji, mostly against a five-kanji document parsed from a string and partly against
 * the built-in data. Each test reads everything the module writes to a StringWriter and compares
 * whole strings, with Environment.NewLine between lines. The assembly attribute makes tests run
 * one at a time. Other classes change the process-wide current folder through DossierDeTravail.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;
using Elvivik.KanjiSearch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class KanjiSearchTests
    {
        private static readonly string NL = Environment.NewLine;

        // 明 has no nelson_n number; 難 has one that is not a number.
        private const string PetitKanjidic =
            "<kanjidic2>" +
            "<character><literal>日</literal><dic_number><dic_ref dr_type=\"nelson_n\">2410</dic_ref></dic_number></character>" +
            "<character><literal>本</literal><dic_number><dic_ref dr_type=\"nelson_n\">2536</dic_ref></dic_number></character>" +
            "<character><literal>語</literal><dic_number><dic_ref dr_type=\"nelson_n\">5628</dic_ref></dic_number></character>" +
            "<character><literal>難</literal><dic_number><dic_ref dr_type=\"nelson_n\">x12</dic_ref></dic_number></character>" +
            "<character><literal>明</literal><dic_number><dic_ref dr_type=\"sh_kk\">1</dic_ref></dic_number></character>" +
            "</kanjidic2>";

        /// <summary>
        /// Each call parses a new document, so no test sees another's changes to a module.
        /// </summary>
        private static SearchKanji PetitModule()
        {
            return new SearchKanji(new XPathDocument(XmlReader.Create(new StringReader(PetitKanjidic))));
        }

        /// <summary>
        /// Always looks up nelson_n numbers and returns the full text written for one input and
        /// behavior.
        /// </summary>
        private static string Search(SearchKanji sk, string input, Behavior behavior)
        {
            StringWriter output = new StringWriter();
            sk.Search(input, "nelson_n", output, behavior);
            return output.ToString();
        }

        [Fact]
        public void BuiltInDataListsTheKanjiAndCountsMissingOnes()
        {
            SearchKanji sk = new SearchKanji();
            // LISTE_SIMPLE writes a count line, then one "kanji number" line per kanji. Kana such
            // as は and しい are neither found nor counted as missing.
            Assert.Equal("4 kanjis trouvés. 0 non trouvé(s)." + NL + "日 2410" + NL + "本 2536" + NL + "語 5628" + NL + "難 6515",
                Search(sk, "日本語は難しい", Behavior.LISTE_SIMPLE));
            // 东 is not in KANJIDIC2.
            Assert.Equal("1 kanjis trouvés. 1 non trouvé(s)." + NL + "日 2410" + NL + "东 non trouvé",
                Search(sk, "日东", Behavior.LISTE_SIMPLE));
        }

        [Fact]
        public void SearchAndInsertPutsTheNumbersAfterEachRunOfKanji()
        {
            StringWriter output = new StringWriter();
            PetitModule().SearchAndInsert("日本語は明", "nelson_n", output);
            // Each run of kanji is followed by its numbers in braces. 明 has no nelson_n ref, so
            // its run gets {NF}, and the whole output ends with a '\0'.
            Assert.Equal("日本語{2410 2536 5628}は明{NF}\0", output.ToString());
        }

        [Fact]
        public void SearchOneKanjiGivesTheNumberOrMinusOne()
        {
            SearchKanji sk = PetitModule();
            Assert.Equal(2536, sk.SearchOneKanji('本', "nelson_n"));
            // -1 covers both cases: no ref of that type (明) and a ref whose text is not a number
            // (難).
            Assert.Equal(-1, sk.SearchOneKanji('明', "nelson_n"));
            Assert.Equal(-1, sk.SearchOneKanji('難', "nelson_n"));
        }

        [Fact]
        public async Task SearchURLListsTheKanjiOfThePage()
        {
            // Port 0 lets the system choose a free port, which is read and released for the
            // HttpListener.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int port = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            using (HttpListener serveur = new HttpListener())
            {
                serveur.Prefixes.Add("http://127.0.0.1:" + port + "/");
                serveur.Start();
                // The server answers one request on a worker thread while SearchURL waits for the
                // page. Awaiting the task afterwards surfaces any exception raised there.
                Task reponse = Task.Run(() =>
                {
                    HttpListenerContext context = serveur.GetContext();
                    byte[] page = Encoding.UTF8.GetBytes("<html><body><p>日本は</p></body></html>");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                });
                StringWriter output = new StringWriter();
                PetitModule().SearchURL("http://127.0.0.1:" + port + "/", "nelson_n", output);
                await reponse;
                // Only 日 and 本 count. The tags and the kana は add nothing to the totals.
                Assert.Equal("2 kanjis trouvés. 0 non trouvé(s)." + NL + "日 2410" + NL + "本 2536", output.ToString());
            }
        }

        /// <summary>
        /// Each override writes a distinct word so the test can tell which method Search calls.
        /// </summary>
        private class FormateurAppelant : SearchOutputFormater
        {
            public override void PrintList(TextWriter output) { output.Write("liste"); }
            public override void PrintCustom(TextWriter output) { output.Write("composés"); }
        }

        [Fact]
        public void SearchPrintsWithTheCallersOwnFormatter()
        {
            SearchKanji sk = PetitModule();
            sk.OutputFormater = new FormateurAppelant();
            Assert.Equal("liste", Search(sk, "日本", Behavior.LISTE_SIMPLE));
            // LISTE_SIMPLE prints through PrintList and GESTION_COMPOSES through PrintCustom, even
            // with a caller's formatter.
            Assert.Equal("composés", Search(sk, "日本", Behavior.GESTION_COMPOSES));
        }

        /// <summary>
        /// '|' stands for a newline. LISTE_SIMPLE lists a repeated kanji once, so 日本日 gives two
        /// lines and a count of 2. GESTION_COMPOSES writes each space-separated run as one
        /// tab-separated line and keeps repeats, so 日 appears twice and the count is 4. A
        /// non-numeric ref prints "mauvais format" yet still counts as found.
        /// </summary>
        [Theory]
        [InlineData("日本日", Behavior.LISTE_SIMPLE, "2 kanjis trouvés. 0 non trouvé(s).|日 2410|本 2536")]
        [InlineData("日本 語日", Behavior.GESTION_COMPOSES, "4 kanjis trouvés. 0 non trouvé(s).|日 2410\t本 2536|語 5628\t日 2410")]
        [InlineData("難", Behavior.LISTE_SIMPLE, "1 kanjis trouvés. 0 non trouvé(s).|難 mauvais format")]
        public void FormattersRules(string input, Behavior behavior, string expected)
        {
            Assert.Equal(expected.Replace("|", NL), Search(PetitModule(), input, behavior));
        }

        [Fact]
        public void ResetXPathDocToDefaultBringsBackTheBuiltInData()
        {
            SearchKanji sk = PetitModule();
            // The small document gives -1 for 難. After the reset, the same instance finds 6515 in
            // the built-in data.
            Assert.Equal(-1, sk.SearchOneKanji('難', "nelson_n"));
            sk.ResetXPathDocToDefault();
            Assert.Equal(6515, sk.SearchOneKanji('難', "nelson_n"));
        }
    }
}
