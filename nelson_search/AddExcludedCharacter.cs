/*
 * A modal dialog with one text box and an OK button. OK, also triggered by Enter because it is the
 * AcceptButton, copies the typed text into bannedStringList, sets the OK result and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace nelson_search
{
	/// <summary>
	/// Demande les caractères à ajouter à la liste d'exclusion.
	/// </summary>
	public class AddExcludedCharacter : Form
	{
		private TextBox bannedTextBox;

		private Button validButton;

		/// <summary>
		/// Reste null si la fenêtre est fermée autrement que par OK.
		/// </summary>
		public string bannedStringList
		{
			get;
			private set;
		}

		public AddExcludedCharacter()
		{
			this.InitializeComponent();
		}

		private void validButton_Click(object sender, EventArgs e)
		{
			// The text is stored before Close so the caller can read it once ShowDialog returns.
			this.bannedStringList = this.bannedTextBox.Text;
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void InitializeComponent()
		{
			this.bannedTextBox = new TextBox();
			this.validButton = new Button();
			base.SuspendLayout();
			this.bannedTextBox.Location = new Point(12, 12);
			this.bannedTextBox.Name = "bannedTextBox";
			this.bannedTextBox.Size = new Size(260, 20);
			this.bannedTextBox.TabIndex = 0;
			this.validButton.Location = new Point(97, 42);
			this.validButton.Name = "validButton";
			this.validButton.Size = new Size(90, 25);
			this.validButton.TabIndex = 1;
			this.validButton.Text = "OK";
			this.validButton.UseVisualStyleBackColor = true;
			this.validButton.Click += new EventHandler(this.validButton_Click);
			base.AcceptButton = this.validButton;
			base.ClientSize = new Size(284, 79);
			base.Controls.Add(this.bannedTextBox);
			base.Controls.Add(this.validButton);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Name = "AddExcludedCharacter";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Ajouter à la liste d'exclusion";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
