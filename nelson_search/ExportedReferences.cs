/*
 * Bundles the references a plugin reaches through IPlugin.References: the kanji search module, the
 * input and output text boxes, two combo boxes and two context menus.
 */
using System.Collections.Generic;

using System.Windows.Forms;

using Elvivik.KanjiSearch;

namespace nelson_search
{
    public class ExportedReferences
    {
        public SearchKanji KanjiSearchModule { get; set; }
        public TextBox ApplicationTextInput { get; set; }
        public TextBox ApplicationTextOutput { get; set; }
        public ComboBox ApplicationDictionaryCombox { get; set; }
        public ComboBox ApplicationBehaviorCombox { get; set; }
        public ContextMenuStrip ApplicationInputZoneMenuStrip { get; set; }
        public ContextMenuStrip ApplicationOutputZoneMenuStrip { get; set; }

        /// <summary>
        /// This is a string-to-string dictionary, and like every property here it stays null until
        /// a caller assigns it.
        /// </summary>
        public Dictionary<string, string> UserDicoNameToRealNameMapping { get; set; }
        
    }
}
