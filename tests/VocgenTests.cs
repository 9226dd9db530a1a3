/*
 * Tests the vocabulary exercise generator in two ways: as a command-line program run by mono in
 * its own process, and through GestionnaireVocabulaire and VocListHandler called directly. Each
 * test starts in a fresh folder whose include.txt names voc1.txt as module base and voc2.txt as
 * deux. Source lines hold kanji, reading and meaning separated by '@', and one entry has no kanji.
 * Exercise files number their lines from "1. ", and each correction goes to a file with a
 * _correction suffix.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using VocListGenerator;
using Xunit;

namespace Tests
{
    public class VocgenTests : DossierDeTravail
    {
        public VocgenTests()
        {
            File.WriteAllText(Path.Combine(dossier, "include.txt"), "voc1.txt=base\r\nvoc2.txt=deux");
            File.WriteAllText(Path.Combine(dossier, "voc1.txt"), "日本@にほん@Japon\n本@ほん@livre\n@ひらがな@hiragana\n");
            File.WriteAllText(Path.Combine(dossier, "voc2.txt"), "語@ご@langue\n");
        }

        /// <summary>
        /// Reading all standard output before WaitForExit keeps the child from blocking on a full
        /// pipe. MONO_IOMAP=all lets mono match file names regardless of case.
        /// </summary>
        private string Vocgen(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(GestionnaireVocabulaire).Assembly.Location + "\" " + arguments);
            start.WorkingDirectory = dossier;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        private string[] Lire(string name)
        {
            return File.ReadAllLines(Path.Combine(dossier, name));
        }

        // "1. x" gives "x".
        private static string[] SansNumeros(string[] lignes)
        {
            // Numbering must run 1, 2, 3 in order, and the text starts after the first space.
            return lignes.Select((l, i) => { Assert.StartsWith((i + 1) + ". ", l); return l.Substring(l.IndexOf(' ') + 1); }).ToArray();
        }

        [Fact]
        public void SheetAndCorrection()
        {
            // -n 2 draws two items and -t 0 asks for the kanji column, so the kanji-less entry
            // cannot appear. Each correction line is kanji, reading and meaning.
            Vocgen("-n 2 -e exo -t 0");
            string[] exo = SansNumeros(Lire("exo.txt"));
            string[] correction = SansNumeros(Lire("exo_correction.txt"));
            Assert.Equal(2, exo.Distinct().Count());
            Assert.Subset(new[] { "日本", "本", "語" }.ToHashSet(), exo.ToHashSet());
            Assert.Equal(exo.Select(k => k + " " + (k == "日本" ? "にほん Japon" : k == "本" ? "ほん livre" : "ご langue")), correction);

            // Without -n every eligible entry is drawn. -t 1 still leaves out the kanji-less
            // entry, giving three readings, while -t 2 gives all four meanings.
            Vocgen("-e lecture -t 1");
            Assert.Equal(new[] { "ご", "にほん", "ほん" }, SansNumeros(Lire("lecture.txt")).OrderBy(s => s));
            Vocgen("-e sens -t 2");
            // Ordinal order puts "Japon" before "hiragana" because upper-case letters sort first.
            Assert.Equal(new[] { "Japon", "hiragana", "langue", "livre" }, SansNumeros(Lire("sens.txt")).OrderBy(s => s, StringComparer.Ordinal));
            Assert.Contains(" ひらがな hiragana", Lire("sens_correction.txt").Single(l => l.EndsWith("hiragana")));
        }

        [Fact]
        public void CleanDropsMissingAndRepeatedFiles()
        {
            File.Copy(Path.Combine(dossier, "voc1.txt"), Path.Combine(dossier, "voc3.txt"));
            File.WriteAllText(Path.Combine(dossier, "include.txt"), "voc1.txt=base\r\nabsent.txt=absent\r\nvoc2.txt=deux\r\nvoc3.txt=copie");
            // -c rewrites include.txt and drops absent.txt, which is missing, and voc3.txt, a copy
            // of voc1.txt. The draw then holds 3 + 1 = 4 meanings, not 7.
            Vocgen("-c -e exo -t 2");
            Assert.Equal(new[] { "voc1.txt=base", "voc2.txt=deux" }, Lire("include.txt"));
            Assert.Equal(4, Lire("exo.txt").Length);
        }

        [Fact]
        public void SwitchesTheCodeChecks()
        {
            // An unknown switch prints the usage and writes no exercise.
            Assert.Contains("Usage : vocgen.exe", Vocgen("-x -e exo"));
            Assert.False(File.Exists(Path.Combine(dossier, "exo.txt")));
            // A non-numeric -n value still runs and draws every entry, four with -t 2.
            Vocgen("-n abc -e tous -t 2");
            Assert.Equal(4, Lire("tous.txt").Length);
        }

        [Fact]
        public void SourcesSetByACallingProgram()
        {
            // A relative path works because the base class made the test folder current.
            File.WriteAllText("anon.txt", "猫@ねこ@chat\n");
            GestionnaireVocabulaire gest = new GestionnaireVocabulaire("include.txt");
            gest.AddPermanentSource("voc2.txt", "trois");
            gest.Reload();
            // After Reload, the module added by AddPermanentSource is listed alongside those
            // already in include.txt.
            Assert.Equal(new[] { "base", "deux", "trois" }, gest.ListModule());

            gest.AddAnonSource("anon.txt");
            // A count of -1 draws every entry. Only the anonymous source is in use, so only chat
            // comes out.
            gest.DumpExerciceIntoFile(-1, ExerciceType.FRANCAIS, "anon_exo.txt");
            Assert.Equal(new[] { "1. chat" }, Lire("anon_exo.txt"));

            gest.ResetAllSource();
            gest.DumpExerciceIntoFile(-1, ExerciceType.FRANCAIS, "vide.txt");
            // After ResetAllSource no source is in use, so the dump writes an empty file.
            Assert.Empty(Lire("vide.txt"));

            // A name registered twice takes the file of its last line.
            gest.AddPermanentSource("voc2.txt", "base");
            gest.Reload();
            gest.SetUsedSourceByName("base");
            gest.DumpExerciceIntoFile(-1, ExerciceType.FRANCAIS, "base.txt");
            // "base" now resolves to voc2.txt, so only langue is drawn.
            Assert.Equal(new[] { "1. langue" }, Lire("base.txt"));
        }

        [Fact]
        public void VocListHandlerOnItsOwn()
        {
            // Built without arguments, the handler finds deux and base through include.txt in the
            // current folder.
            VocListHandler handler = new VocListHandler();
            handler.SetUsedSourceByName("deux");
            handler.DumpExerciceIntoFile(-1, 1, "seul.txt");
            Assert.Equal(new[] { "1. ご" }, Lire("seul.txt"));
            // Type 1 asks for readings, and its correction line is reading, meaning and kanji.
            Assert.Equal(new[] { "1. ご langue 語" }, Lire("seul_correction.txt"));

            // Each draw reads include.txt again, and Reload keeps the selection.
            Assert.Equal(new[] { "base", "deux" }, handler.ListModule());
            handler.Reload();
            // After Reload only deux is still in use, and index 1 of an entry is its reading ご.
            Assert.Equal(new[] { "ご" }, handler.GetSuffledList3(-1).Select(mot => mot[1]));
        }
    }
}
