using System;
using System.Windows.Forms;
using System.IO;
using Elvivik.KanjiSearch;
using System.Resources;

namespace nelson_search {
    class DoubleListPlugin : IPlugin {
        public ToolStripMenuItem Menu { get; private set; }
        public ExportedReferences References { get; set; }

        public DoubleListPlugin() {
            Menu = new System.Windows.Forms.ToolStripMenuItem();
            Menu.Text = "Liste Nelson + Kana to Kanji";
            Menu.Click += (object o, System.EventArgs e) => { OnClick(o, e); };
        }

        public void OnLoad() {
        }

        public void OnClick(Object sender, System.EventArgs e) {
            var entry = new StringWriter();
            // The input text is looked up in the nelson_n index first; only that result goes on to
            // the sh_kk pass.
            References.KanjiSearchModule.Search(
                References.ApplicationTextInput.Text,
                "nelson_n", entry, Behavior.UseKanjiOnTab
            );
            string lookups = entry.ToString();
            // A fresh writer keeps the second search's output separate from the first result,
            // which now serves only as its input.
            entry = new StringWriter();
            References.KanjiSearchModule.SearchAndInsert(
                lookups,
                "sh_kk", entry
            );
            string final = entry.ToString();
            // Both brace markers become tabs, so a braced field turns into its own tab-separated
            // column in the output box.
            final = final.Replace('{', '\t');
            final = final.Replace('}', '\t');
            References.ApplicationTextOuput.Text = final;
        }

        public void OnQuit() {
        }
    }
}
