/*
 * Checks that MultiExoDialog copies its three spin boxes into the kanji, prononciation and
 * traduction counts and sets DialogResult.OK when its only button is clicked.
 */
using System.Linq;
using System.Windows.Forms;
using VocListGenerator;
using Xunit;

namespace Tests
{
    public class MultiExoDialogTests
    {
        [Fact]
        public void OkGivesTheThreeCounts()
        {
            using (MultiExoDialog dialog = new MultiExoDialog())
            {
                // Show rather than ShowDialog keeps control in the test. The spin boxes are then
                // found by their Name keys.
                dialog.Show();
                ((NumericUpDown)dialog.Controls["k_number"]).Value = 2;
                ((NumericUpDown)dialog.Controls["p_number"]).Value = 3;
                ((NumericUpDown)dialog.Controls["t_number"]).Value = 4;
                dialog.Controls.OfType<Button>().Single().PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(new[] { 2, 3, 4 }, new[] { dialog.kanji, dialog.prononciation, dialog.traduction });
            }
        }
    }
}
