/*
 * Drives the nelson_search window the way a user would. Each test builds a FenetrePrincipale,
 * types text, picks a dictionary label and clicks the search button or plugin menu items. It then
 * reads the output box line by line. Because DossierDeTravail runs each test in a fresh folder,
 * exclude.txt is absent at the start.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using nelson_search;
using Xunit;

namespace Tests
{
    // exclude.txt is read and written in the working folder.
    public class NelsonSearchTests : DossierDeTravail
    {
        /// <summary>
        /// The default label "New Nelson" maps to nelson_n. The window is shown before any click or
        /// selection is driven.
        /// </summary>
        private static FenetrePrincipale Fenetre(string input)
        {
            FenetrePrincipale fenetre = new FenetrePrincipale();
            fenetre.Show();
            fenetre.References.ApplicationTextInput.Text = input;
            fenetre.References.ApplicationDictionaryCombox.SelectedItem = "New Nelson";
            return fenetre;
        }

        private static ToolStripMenuItem Menu(FenetrePrincipale fenetre, string text)
        {
            return fenetre.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        private static string[] Lignes(TextBox box)
        {
            // Removing '\r' first lets the split work with either line ending.
            return box.Text.Replace("\r", "").Split('\n');
        }

        /// <summary>
        /// LISTE_SIMPLE puts each kanji on its own line. GESTION_COMPOSES turns the unbroken run
        /// 日本語 into one tab-separated line.
        /// </summary>
        [Theory]
        [InlineData(Elvivik.KanjiSearch.Behavior.LISTE_SIMPLE, new[] { "3 kanjis trouvés. 0 non trouvé(s).", "日 2410", "本 2536", "語 5628" })]
        [InlineData(Elvivik.KanjiSearch.Behavior.GESTION_COMPOSES, new[] { "3 kanjis trouvés. 0 non trouvé(s).", "日 2410\t本 2536\t語 5628" })]
        public void RechercherListsTheKanji(Elvivik.KanjiSearch.Behavior behavior, string[] expected)
        {
            using (FenetrePrincipale fenetre = Fenetre("日本語"))
            {
                fenetre.References.ApplicationBehaviorCombox.SelectedItem = behavior;
                fenetre.Controls.OfType<Button>().Single(b => b.Text == "Rechercher").PerformClick();
                Assert.Equal(expected, Lignes(fenetre.References.ApplicationTextOutput));
            }
        }

        [Fact]
        public void DoubleListGivesTabColumns()
        {
            using (FenetrePrincipale fenetre = Fenetre("日本語"))
            {
                Menu(fenetre, "Liste Nelson + Kana to Kanji").PerformClick();
                string[] lignes = Lignes(fenetre.References.ApplicationTextOutput);
                // Each line holds the kanji, a second number (5 for 日, 67 for 語) and the nelson_n
                // number with a leading space. The last line ends in '\0', which is trimmed before
                // splitting.
                Assert.Equal(new[] { "日", "5", " 2410" }, lignes[1].Split('\t'));
                Assert.Equal(new[] { "語", "67", " 5628" }, lignes[3].TrimEnd('\0').Split('\t'));
            }
        }

        [Fact]
        public void DoubleListHTMLGivesTableRows()
        {
            using (FenetrePrincipale fenetre = Fenetre("日本語"))
            {
                // Same three columns as <tr> rows, here with no leading space and no trailing
                // '\0'.
                Menu(fenetre, "Liste Nelson + Kana to Kanji as HTML table").PerformClick();
                Assert.Equal(new[] {
                    "3 kanjis trouvés. 0 non trouvé(s).",
                    "<tr><td>日</td><td>5</td><td>2410</td></tr>",
                    "<tr><td>本</td><td>25</td><td>2536</td></tr>",
                    "<tr><td>語</td><td>67</td><td>5628</td></tr>" }, Lignes(fenetre.References.ApplicationTextOutput));
            }
        }

        private static void AjouterParLeMenu(FenetrePrincipale fenetre, string saisie)
        {
            // The dialog is modal: a timer inside its loop fills it in, then clicks OK or closes it.
            Timer timer = new Timer();
            timer.Interval = 100;
            // This Windows Forms timer ticks on the UI thread inside the dialog's modal loop, so
            // it can find the open dialog. It stops on the first tick that sees the dialog.
            timer.Tick += (o, e) =>
            {
                AddExcludedCharacter dialog = Application.OpenForms.OfType<AddExcludedCharacter>().FirstOrDefault();
                if (dialog == null)
                    return;
                timer.Stop();
                if (saisie == null)
                {
                    // Closing without OK leaves bannedStringList null.
                    dialog.Close();
                    return;
                }
                dialog.Controls.OfType<TextBox>().Single().Text = saisie;
                dialog.Controls.OfType<Button>().Single().PerformClick();
            };
            timer.Start();
            // PerformClick returns only after the modal dialog has closed, so the timer can be
            // disposed right away.
            ElementDeLaListe(fenetre, "Ajouter à la liste d'exclusion").PerformClick();
            timer.Dispose();
        }

        private static ToolStripMenuItem ElementDeLaListe(FenetrePrincipale fenetre, string text)
        {
            return Menu(fenetre, "Liste d'exclusion").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        private static void ChercherAvecLaListe(FenetrePrincipale fenetre)
        {
            ElementDeLaListe(fenetre, "Chercher en utilisant la liste").PerformClick();
        }

        [Fact]
        public void ExclusionListIsSavedAndLeftOutOfTheSearch()
        {
            using (FenetrePrincipale fenetre = Fenetre("日本語は難しい"))
            {
                TextBox input = fenetre.References.ApplicationTextInput;
                TextBox output = fenetre.References.ApplicationTextOutput;
                ToolStripItem inputItem = fenetre.References.ApplicationInputZoneMenuStrip.Items.OfType<ToolStripMenuItem>().Single();
                ToolStripItem outputItem = fenetre.References.ApplicationOutputZoneMenuStrip.Items.OfType<ToolStripMenuItem>().Single();

                input.Select(0, 0);
                inputItem.PerformClick();
                // Even an empty selection writes exclude.txt, with no content.
                Assert.Equal("", File.ReadAllText("exclude.txt"));

                // Trace: 日 comes from the input selection. 本 comes from the output text "a本b",
                // whose non-kanji letters are dropped. The closed dialog adds nothing. "x語" adds 語
                // without the x. The file then reads 日本語.
                input.Select(0, 1);
                inputItem.PerformClick();
                output.Text = "a本b";
                output.SelectAll();
                outputItem.PerformClick();
                AjouterParLeMenu(fenetre, null);
                AjouterParLeMenu(fenetre, "x語");
                Assert.Equal("日本語", File.ReadAllText("exclude.txt"));

                ChercherAvecLaListe(fenetre);
                // With 日, 本 and 語 excluded, only 難 remains, numbered 6515 with New Nelson.
                Assert.Equal(new[] { "1 kanjis trouvés. 0 non trouvé(s).", "難 6515" }, Lignes(output));
            }
            // A new window still applies the saved list. With the Nelson label, 難 gets 5038.
            using (FenetrePrincipale fenetre = Fenetre("日本語は難しい"))
            {
                fenetre.References.ApplicationDictionaryCombox.SelectedItem = "Nelson";
                ChercherAvecLaListe(fenetre);
                Assert.Equal(new[] { "1 kanjis trouvés. 0 non trouvé(s).", "難 5038" }, Lignes(fenetre.References.ApplicationTextOutput));
            }
        }
    }
}
