/*
 * Shows a fixed dialog with three spin boxes labeled Kanji, Prononciation and Traduction; clicking
 * OK copies their values into fields, sets DialogResult to OK and closes, after which the caller
 * reads the three properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VocListGenerator
{
	public class MultiExoDialog : Form
	{
		/// <summary>
		/// These stay 0 unless OK was clicked, since only validButton_Click assigns them.
		/// </summary>
		private int k;

		private int p;

		private int t;

		private IContainer components = null;

		private Button validButton;

		private Label label3;

		private Label label2;

		private Label label1;

		private NumericUpDown p_number;

		private NumericUpDown k_number;

		private NumericUpDown t_number;

		public int kanji
		{
			get
			{
				return this.k;
			}
		}

		public int prononciation
		{
			get
			{
				return this.p;
			}
		}

		public int traduction
		{
			get
			{
				return this.t;
			}
		}

		public MultiExoDialog()
		{
			this.InitializeComponent();
		}

		private void validButton_Click(object sender, EventArgs e)
		{
			// The spin boxes keep their default 0 to 100 range with no decimals, so each cast fits
			// an int.
			this.k = (int)this.k_number.Value;
			this.p = (int)this.p_number.Value;
			this.t = (int)this.t_number.Value;
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.validButton = new Button();
			this.label3 = new Label();
			this.label2 = new Label();
			this.label1 = new Label();
			this.p_number = new NumericUpDown();
			this.k_number = new NumericUpDown();
			this.t_number = new NumericUpDown();
			((ISupportInitialize)this.p_number).BeginInit();
			((ISupportInitialize)this.k_number).BeginInit();
			((ISupportInitialize)this.t_number).BeginInit();
			base.SuspendLayout();
			this.validButton.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.validButton.Location = new Point(119, 110);
			this.validButton.Name = "validButton";
			this.validButton.Size = new Size(103, 25);
			this.validButton.TabIndex = 5;
			this.validButton.Text = "OK";
			this.validButton.UseVisualStyleBackColor = true;
			this.validButton.Click += new EventHandler(this.validButton_Click);
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Microsoft Sans Serif", 9.75f);
			this.label3.Location = new Point(224, 51);
			this.label3.Name = "label3";
			this.label3.Size = new Size(72, 16);
			this.label3.TabIndex = 14;
			this.label3.Text = "Traduction";
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Microsoft Sans Serif", 9.75f);
			this.label2.Location = new Point(91, 51);
			this.label2.Name = "label2";
			this.label2.Size = new Size(90, 16);
			this.label2.TabIndex = 13;
			this.label2.Text = "Prononciation";
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 9.75f);
			this.label1.Location = new Point(11, 51);
			this.label1.Name = "label1";
			this.label1.Size = new Size(37, 16);
			this.label1.TabIndex = 12;
			this.label1.Text = "Kanji";
			this.p_number.Location = new Point(187, 51);
			this.p_number.Name = "p_number";
			this.p_number.Size = new Size(31, 20);
			this.p_number.TabIndex = 11;
			this.k_number.Location = new Point(54, 51);
			this.k_number.Name = "k_number";
			this.k_number.Size = new Size(31, 20);
			this.k_number.TabIndex = 10;
			this.t_number.Location = new Point(300, 51);
			this.t_number.Name = "t_number";
			this.t_number.Size = new Size(31, 20);
			this.t_number.TabIndex = 9;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(344, 154);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.p_number);
			base.Controls.Add(this.k_number);
			base.Controls.Add(this.t_number);
			base.Controls.Add(this.validButton);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Name = "MultiExoDialog";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Exercice personnalisé";
			((ISupportInitialize)this.p_number).EndInit();
			((ISupportInitialize)this.k_number).EndInit();
			((ISupportInitialize)this.t_number).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
