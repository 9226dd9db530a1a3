/*
 * Defines a plugin's contract: a menu item, settable shared references, load and quit hooks, and a
 * click handler shaped like EventHandler.
 */
using System;
using System.Windows.Forms;

namespace nelson_search
{
    public interface IPlugin
    {
        ToolStripMenuItem Menu { get; }
        ExportedReferences References { get; set; }
        void OnLoad();
        void OnClick(object sender, EventArgs e);
        void OnQuit();
    }
}
