/*
 * At construction, lists the *.htm* files (both .htm and .html) of the szablony folder under
 * Application.StartupPath. Full paths go into sciezki and the names without extension go into the
 * list at the same positions. Double-click and Wybierz share one handler, which returns the chosen
 * path in SelectedItem and closes with OK. A missing folder leaves the list empty.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Lists the template files of the szablony folder beside the program; SelectedItem is the
	/// chosen file's full path when it returns OK.
	/// </summary>
	public class CSiteSelectTemplate : System.Windows.Forms.Form
	{
		public string SelectedItem;

		private ArrayList sciezki = new ArrayList();
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox listBoxSzablony;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAnuluj;

		public CSiteSelectTemplate()
		{
			InitializeComponent();
			string katalog = Path.Combine(Application.StartupPath, "szablony");
			if (Directory.Exists(katalog))
			{
				foreach (string plik in Directory.GetFiles(katalog, "*.htm*"))
				{
					sciezki.Add(plik);
					listBoxSzablony.Items.Add(Path.GetFileNameWithoutExtension(plik));
				}
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.listBoxSzablony = new System.Windows.Forms.ListBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAnuluj = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Szablony";
			// 
			// listBoxSzablony
			// 
			this.listBoxSzablony.Location = new System.Drawing.Point(16, 32);
			this.listBoxSzablony.Name = "listBoxSzablony";
			this.listBoxSzablony.Size = new System.Drawing.Size(296, 212);
			this.listBoxSzablony.TabIndex = 1;
			this.listBoxSzablony.DoubleClick += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(128, 256);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "Wybierz";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonAnuluj
			// 
			this.buttonAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAnuluj.Location = new System.Drawing.Point(224, 256);
			this.buttonAnuluj.Name = "buttonAnuluj";
			this.buttonAnuluj.Size = new System.Drawing.Size(88, 24);
			this.buttonAnuluj.TabIndex = 3;
			this.buttonAnuluj.Text = "Anuluj";
			// 
			// CSiteSelectTemplate
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonAnuluj;
			this.ClientSize = new System.Drawing.Size(328, 296);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBoxSzablony);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonAnuluj);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CSiteSelectTemplate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Wybierz szablon";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 with nothing selected, and returning here keeps the dialog open.
			if (listBoxSzablony.SelectedIndex < 0)
				return;
			SelectedItem = (string)sciezki[listBoxSzablony.SelectedIndex];
			this.DialogResult = DialogResult.OK;
		}
	}
}
