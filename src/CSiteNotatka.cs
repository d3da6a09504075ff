/*
 * Edits a note in a modal dialog: the caller fills the box with ChangeText, OK copies the box into
 * NotatkaText and closes with DialogResult.OK, and Anuluj closes with Cancel, leaving NotatkaText
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Edits the note of the open profile; OK copies the text box into NotatkaText.
	/// </summary>
	public class CSiteNotatka : System.Windows.Forms.Form
	{
		public string NotatkaText;

		private System.Windows.Forms.TextBox textBoxNotatka;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAnuluj;

		public CSiteNotatka()
		{
			InitializeComponent();
		}

		public void ChangeText(string text)
		{
			textBoxNotatka.Text = text;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.textBoxNotatka = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAnuluj = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxNotatka
			// 
			this.textBoxNotatka.Location = new System.Drawing.Point(16, 16);
			this.textBoxNotatka.Multiline = true;
			this.textBoxNotatka.Name = "textBoxNotatka";
			this.textBoxNotatka.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxNotatka.Size = new System.Drawing.Size(440, 240);
			this.textBoxNotatka.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(272, 272);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonAnuluj
			// 
			this.buttonAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAnuluj.Location = new System.Drawing.Point(368, 272);
			this.buttonAnuluj.Name = "buttonAnuluj";
			this.buttonAnuluj.Size = new System.Drawing.Size(88, 24);
			this.buttonAnuluj.TabIndex = 2;
			this.buttonAnuluj.Text = "Anuluj";
			// 
			// CSiteNotatka
			// 
			this.CancelButton = this.buttonAnuluj;
			this.ClientSize = new System.Drawing.Size(472, 312);
			this.Controls.Add(this.textBoxNotatka);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonAnuluj);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CSiteNotatka";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Notatka";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			NotatkaText = textBoxNotatka.Text;
			// Setting DialogResult on a modal form closes it.
			this.DialogResult = DialogResult.OK;
		}
	}
}
