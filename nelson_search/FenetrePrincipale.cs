/*
 * Builds the search module and the shared controls into one ExportedReferences object. It hands
 * that object to each plugin before calling OnLoad and adding the plugin's menu. The search button
 * runs a search with the chosen dictionary and behavior. When the window closes, each plugin gets
 * OnQuit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Elvivik.KanjiSearch;

namespace nelson_search
{
	/// <summary>
	/// Fenêtre principale : crée le module de recherche, les références données aux modules
	/// complémentaires (IPlugin) et ces modules.
	/// </summary>
	public class FenetrePrincipale : Form
	{
		private MenuStrip menuStrip;

		private Button searchButton;

		private IPlugin[] plugins;

		public ExportedReferences References
		{
			get;
			private set;
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new FenetrePrincipale());
		}

		public FenetrePrincipale()
		{
			this.InitializeComponent();
			// InitializeComponent, called just above, fills References, so every plugin receives
			// the live controls and search module rather than null.
			this.plugins = new IPlugin[] { new DoubleListPlugin(), new DoubleListHTMLTablePlugin(), new ExclusionList() };
			foreach (IPlugin plugin in this.plugins)
			{
				plugin.References = this.References;
				plugin.OnLoad();
				this.menuStrip.Items.Add(plugin.Menu);
			}
		}

		private void searchButton_Click(object sender, EventArgs e)
		{
			StringWriter results = new StringWriter();
			// The combo holds a user label that the mapping turns into the dr_type name passed to
			// Search, e.g. "New Nelson" becomes "nelson_n".
			this.References.KanjiSearchModule.Search(this.References.ApplicationTextInput.Text,
				this.References.UserDicoNameToRealNameMapping[(string)this.References.ApplicationDictionaryCombox.SelectedItem],
				results, (Behavior)this.References.ApplicationBehaviorCombox.SelectedItem);
			this.References.ApplicationTextOutput.Text = results.ToString();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			foreach (IPlugin plugin in this.plugins)
			{
				plugin.OnQuit();
			}
			base.OnFormClosed(e);
		}

		private void InitializeComponent()
		{
			ExportedReferences references = new ExportedReferences();
			references.KanjiSearchModule = new SearchKanji();
			references.UserDicoNameToRealNameMapping = new Dictionary<string, string>();
			references.UserDicoNameToRealNameMapping.Add("Nelson", "nelson_c");
			references.UserDicoNameToRealNameMapping.Add("New Nelson", "nelson_n");
			references.UserDicoNameToRealNameMapping.Add("Kanji & Kana", "sh_kk");
			references.ApplicationInputZoneMenuStrip = new ContextMenuStrip();
			references.ApplicationOutputZoneMenuStrip = new ContextMenuStrip();
			references.ApplicationTextInput = new TextBox();
			references.ApplicationTextOutput = new TextBox();
			references.ApplicationDictionaryCombox = new ComboBox();
			references.ApplicationBehaviorCombox = new ComboBox();
			this.References = references;
			this.menuStrip = new MenuStrip();
			this.searchButton = new Button();
			base.SuspendLayout();
			this.menuStrip.Location = new Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			references.ApplicationTextInput.ContextMenuStrip = references.ApplicationInputZoneMenuStrip;
			// Sous Mono, le menu contextuel propre à TextBox passerait avant ContextMenuStrip.
			references.ApplicationTextInput.ContextMenu = null;
			references.ApplicationTextInput.Location = new Point(12, 32);
			references.ApplicationTextInput.Multiline = true;
			references.ApplicationTextInput.Name = "textInput";
			references.ApplicationTextInput.ScrollBars = ScrollBars.Vertical;
			references.ApplicationTextInput.Size = new Size(696, 120);
			references.ApplicationTextInput.TabIndex = 0;
			references.ApplicationDictionaryCombox.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (string dico in references.UserDicoNameToRealNameMapping.Keys)
			{
				references.ApplicationDictionaryCombox.Items.Add(dico);
			}
			references.ApplicationDictionaryCombox.SelectedIndex = 0;
			references.ApplicationDictionaryCombox.Location = new Point(12, 162);
			references.ApplicationDictionaryCombox.Name = "dictionaryCombox";
			references.ApplicationDictionaryCombox.Size = new Size(150, 21);
			references.ApplicationDictionaryCombox.TabIndex = 1;
			references.ApplicationBehaviorCombox.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (Behavior behavior in Enum.GetValues(typeof(Behavior)))
			{
				references.ApplicationBehaviorCombox.Items.Add(behavior);
			}
			references.ApplicationBehaviorCombox.SelectedIndex = 0;
			references.ApplicationBehaviorCombox.Location = new Point(172, 162);
			references.ApplicationBehaviorCombox.Name = "behaviorCombox";
			references.ApplicationBehaviorCombox.Size = new Size(150, 21);
			references.ApplicationBehaviorCombox.TabIndex = 2;
			this.searchButton.Location = new Point(608, 160);
			this.searchButton.Name = "searchButton";
			this.searchButton.Size = new Size(100, 25);
			this.searchButton.TabIndex = 3;
			this.searchButton.Text = "Rechercher";
			this.searchButton.UseVisualStyleBackColor = true;
			this.searchButton.Click += new EventHandler(this.searchButton_Click);
			references.ApplicationTextOutput.ContextMenuStrip = references.ApplicationOutputZoneMenuStrip;
			// Sous Mono, le menu contextuel propre à TextBox passerait avant ContextMenuStrip.
			references.ApplicationTextOutput.ContextMenu = null;
			references.ApplicationTextOutput.Location = new Point(12, 195);
			references.ApplicationTextOutput.Multiline = true;
			references.ApplicationTextOutput.Name = "textOutput";
			references.ApplicationTextOutput.ScrollBars = ScrollBars.Vertical;
			references.ApplicationTextOutput.Size = new Size(696, 250);
			references.ApplicationTextOutput.TabIndex = 4;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(720, 457);
			base.Controls.Add(references.ApplicationTextInput);
			base.Controls.Add(references.ApplicationDictionaryCombox);
			base.Controls.Add(references.ApplicationBehaviorCombox);
			base.Controls.Add(this.searchButton);
			base.Controls.Add(references.ApplicationTextOutput);
			base.Controls.Add(this.menuStrip);
			base.MainMenuStrip = this.menuStrip;
			base.Name = "FenetrePrincipale";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "nelson_search";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
