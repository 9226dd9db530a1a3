/*
 * Loads the vocabulary sources listed in include.txt and marks every listed module as used. It
 * then asks, through a modal dialog, how many kanji, reading and translation items to draw. After
 * OK, it dumps the three exercises one after another into exercice_personnalise.txt.
 */
using System;
using System.Windows.Forms;
using VocListGenerator;

namespace MultiExo
{
	// Exemple : une feuille personnalisée (kanji, prononciation, traduction) dans exercice_personnalise.txt.
	class Program
	{
		[STAThread]
		static void Main()
		{
			GestionnaireVocabulaire gest = new GestionnaireVocabulaire("include.txt");
			foreach (string module in gest.ListModule())
			{
				// Once a module is selected, draws pick from its source, so this loop makes all of
				// them eligible.
				gest.SetUsedSourceByName(module);
			}
			MultiExoDialog dialog = new MultiExoDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				gest.DumpExerciceIntoFile(dialog.kanji, ExerciceType.KANJI, "exercice_personnalise.txt");
				gest.DumpExerciceIntoFile(dialog.prononciation, ExerciceType.HIRAGANA, "exercice_personnalise.txt");
				gest.DumpExerciceIntoFile(dialog.traduction, ExerciceType.FRANCAIS, "exercice_personnalise.txt");
			}
		}
	}
}
