/*
 * Three menu plugins for a kanji search host, each reaching the host's text boxes, dictionary
 * selector and search module through the References property, which must be set before OnLoad or
 * any click handler runs. ExclusionList keeps a set of excluded characters mirrored from
 * exclude.txt. It adds to that set from a dialog or from text selected in the input or output
 * zone, and can search the input with those characters removed. The two double-list plugins search
 * the input with "nelson_n", then pass that output through SearchAndInsert with "sh_kk". One turns
 * the result into HTML table rows and the other into tab-separated text.
 */
using System.Windows.Forms;
using Elvivik.KanjiSearch;
using System.IO;
using System.Text;
using System;
using System.Text.RegularExpressions;
using System.Collections;

namespace nelson_search
{
	class ExclusionList : IPlugin
	{
		public ToolStripMenuItem Menu 
		{
			get; 
			private set;
		}
	
		public ExportedReferences References
		{
			get; 
			set;
		}
		
		/// <summary>
		/// Used as a set: keys are the excluded characters and values stay null. Only LoadList
		/// fills it, so after each load it matches the file's characters.
		/// </summary>
		private Hashtable excludedKanji = new Hashtable();
		/// <summary>
		/// Relative path, so it resolves against the process's current working directory.
		/// </summary>
		private const string EXCLUDE_FILE = "exclude.txt";
		
		public ExclusionList()
		{
			Menu = new ToolStripMenuItem();
			Menu.Text = "Liste d'exclusion";
			Menu.Click += (o, e) => OnClick(o, e);
			
			ToolStripMenuItem i;
			ToolStripMenuItem j;

			i = new ToolStripMenuItem();
			i.Text = "Chercher en utilisant la liste";
			i.Click += (o, e) => SearchWithExclusion(o, e);
			
			j = new ToolStripMenuItem();
			j.Text = "Ajouter à la liste d'exclusion";
			j.Click += (o, e) => AddMenuExclusion(o, e);

			Menu.DropDownItems.Add(i);
			Menu.DropDownItems.Add(j);
		}
	
		/// <summary>
		/// Uses References, so the host must assign it first. Adds a separator and an item to each
		/// context menu, then fills the set from the file.
		/// </summary>
		public void OnLoad()
		{
			ToolStripMenuItem i;
			ToolStripMenuItem j;
			
			i = new ToolStripMenuItem();
			i.Text = "Ajouter à la liste d'exclusion";
			i.Click += (o, e) => AddInputContextExclusion(o, e);

			References.ApplicationInputZoneMenuStrip.Items.Add(new ToolStripSeparator());
			References.ApplicationInputZoneMenuStrip.Items.Add(i);
			
			j = new ToolStripMenuItem();
			j.Text = "Ajouter à la liste d'exclusion";
			j.Click += (o, e) => AddOutputContextExclusion(o, e);

			References.ApplicationOutputZoneMenuStrip.Items.Add(new ToolStripSeparator());
			References.ApplicationOutputZoneMenuStrip.Items.Add(j);
			
			LoadList();
		}

		/// <summary>
		/// Every character of the file, newlines included, becomes a key, and repeats are skipped.
		/// A missing file is created empty and the set is left unchanged.
		/// </summary>
		private void LoadList()
		{
			if (File.Exists(EXCLUDE_FILE)) 
			{
				using (StreamReader sr = new StreamReader(EXCLUDE_FILE)) 
				{
					foreach (char c in sr.ReadToEnd().ToCharArray()) 
					{
						if (!excludedKanji.Contains(c)) 
						{
							excludedKanji.Add(c, null);
						}
					}
					sr.Close();
				}
			}
			else 
			{
				File.Create(EXCLUDE_FILE).Close();
			}
		}
		
		public void OnClick(object sender, EventArgs e)
		{
			
		}
		
		/// <summary>
		/// ShowDialog blocks until the dialog closes, so bannedStringList is read only afterwards;
		/// null or empty text adds nothing.
		/// </summary>
		public void AddMenuExclusion(object sender, EventArgs e)
		{
			AddExcludedCharacter add = new AddExcludedCharacter();
			add.ShowDialog();
			if (!string.IsNullOrEmpty(add.bannedStringList)) 
			{
				AddExclusion(add.bannedStringList);
			}
			
		}
		
		public void AddInputContextExclusion(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(References.ApplicationTextInput.SelectedText)) 
			{
				AddExclusion(References.ApplicationTextInput.SelectedText);
			}
		}
		
		public void AddOutputContextExclusion(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(References.ApplicationTextOutput.SelectedText)) 
			{
				AddExclusion(References.ApplicationTextOutput.SelectedText);
			}
		}
		
		/// <summary>
		/// Appends only characters that IsKanji accepts and that are not already in the set. A
		/// character repeated within bannedList is written once per occurrence, but the reload
		/// keeps it once. Clearing and reloading makes the set include what was just appended.
		/// </summary>
		private void AddExclusion(string bannedList)
		{
			if (!File.Exists(EXCLUDE_FILE)) 
			{
				File.Create(EXCLUDE_FILE).Close();
			}
			using (StreamWriter w = File.AppendText(EXCLUDE_FILE)) 
			{
				foreach (char c in bannedList.ToCharArray()) 
				{
					if (!excludedKanji.ContainsKey(c) && SearchKanji.IsKanji(c)) 
					{
						w.Write(c);
					}
				}
				w.Flush();
				w.Close();
			}
			excludedKanji.Clear();
			LoadList();
			
		}
		
		public void SearchWithExclusion(object sender, EventArgs e)
		{
			// Refresh repaints at once so the placeholder shows while the search runs on the UI
			// thread.
			References.ApplicationTextOutput.Text = "Recherche en cours...";
			References.ApplicationTextOutput.Refresh();
			string saisie = References.ApplicationTextInput.Text;
			StringBuilder saisieSB = new StringBuilder();
			StringWriter results = new StringWriter();
			string dicoType;

			// Keeps input order and drops non-kanji and excluded characters: with X and Y kanji
			// and Y excluded, "XYX" becomes the query "XX".
			foreach (char c in saisie.ToCharArray()) 
			{
				if (!excludedKanji.ContainsKey(c) && SearchKanji.IsKanji(c)) 
				{
					saisieSB.Append(c);
				}
			}
			// If the combo box text is not a key, TryGetValue sets dicoType to null and that null
			// is passed to Search.
			References.UserDicoNameToRealNameMapping.TryGetValue(References.ApplicationDictionaryCombox.Text,out dicoType);
			References.KanjiSearchModule.Search(saisieSB.ToString(), dicoType, results, Behavior.LISTE_SIMPLE);
			results.Flush();
			References.ApplicationTextOutput.Text = results.ToString();
			results.Close();
		}
		
		public void OnQuit()
		{
			
		}
	}
		
	class DoubleListHTMLTablePlugin : IPlugin
	{
		public ToolStripMenuItem Menu {	get; private set;}
	
		public ExportedReferences References
		{
			get;
			set;
		}
		
		public DoubleListHTMLTablePlugin ()
		{
			Menu = new ToolStripMenuItem();
			Menu.Text = "Liste Nelson + Kana to Kanji as HTML table" ;
			Menu.Click += (o, e) => OnClick(o, e);
		}
		
		public void OnLoad()
		{
			
		}
		
		public void OnClick(object sender, EventArgs e)
		{
			StringWriter results = new StringWriter();
			// The simple-list output of the first search becomes the input text of the second
			// pass.
			References.KanjiSearchModule.Search(References.ApplicationTextInput.Text, "nelson_n", results, Behavior.LISTE_SIMPLE);
			string resultatClic = results.ToString();
			results = new StringWriter();
			References.KanjiSearchModule.SearchAndInsert(resultatClic, "sh_kk", results);
			resultatClic = results.ToString();
			// Line by line; the '\0' end marker of SearchAndInsert is dropped so that the last line matches too.
			Regex re = new Regex(@"^(.){1}\{(\d{1,4})\}\s{1}(\d{1,4})$", RegexOptions.Multiline);
			resultatClic = re.Replace(resultatClic.TrimEnd('\0'), @"<tr><td>$1</td><td>$2</td><td>$3</td></tr>");
			Regex re2 = new Regex(@"\D+(\d)+.*^$");
			re2.Replace(resultatClic, "A");
			References.ApplicationTextOutput.Text = resultatClic;
		}
		
		public void OnQuit()
		{
			
		}
	}
	
	
	class DoubleListPlugin : IPlugin
	{
		public ToolStripMenuItem Menu {	get; private set;}
	
		public ExportedReferences References
		{
			get;
			set;
		}
		
		public DoubleListPlugin ()
		{
			Menu = new ToolStripMenuItem();
			Menu.Text = "Liste Nelson + Kana to Kanji" ;
			Menu.Click += (o, e) => OnClick(o, e);
		}
		
		public void OnLoad()
		{
			
		}
		
		public void OnClick(object sender, EventArgs e)
		{
			References.ApplicationTextOutput.Text = "Recherche en cours...";
			References.ApplicationTextOutput.Refresh();
			StringWriter results = new StringWriter();
			References.KanjiSearchModule.Search(References.ApplicationTextInput.Text, "nelson_n", results, Behavior.LISTE_SIMPLE);
			string resultatClic = results.ToString();
			results = new StringWriter();
			References.KanjiSearchModule.SearchAndInsert(resultatClic, "sh_kk", results);
			resultatClic = results.ToString();
			// Both braces become tabs, so "a{12} 345" becomes "a", tab, "12", tab, " 345".
			resultatClic = resultatClic.Replace('{', '\t');
			resultatClic = resultatClic.Replace('}', '\t');
			References.ApplicationTextOutput.Text = resultatClic;
		}
		
		public void OnQuit()
		{
			
		}
	}
}
