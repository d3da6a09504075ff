/*
 * A modal dialog that binds the list to CBase.GetProfiles, showing nazwa and keeping id as each
 * row's value. Double-click, Otwórz or Enter run buttonOK_Click, which copies the selected id into
 * ProfileId and closes with OK, while Anuluj or Escape close with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Lists the stored profiles by name; ProfileId is the chosen one's id when it returns OK.
	/// </summary>
	public class CSiteWybierzProjekt : System.Windows.Forms.Form
	{
		public int ProfileId;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox listBoxProfile;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAnuluj;

		public CSiteWybierzProjekt()
		{
			InitializeComponent();
			WczytajProfile();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.listBoxProfile = new System.Windows.Forms.ListBox();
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
			this.label1.Text = "Profile";
			// 
			// listBoxProfile
			// 
			this.listBoxProfile.Location = new System.Drawing.Point(16, 32);
			this.listBoxProfile.Name = "listBoxProfile";
			this.listBoxProfile.Size = new System.Drawing.Size(296, 212);
			this.listBoxProfile.TabIndex = 1;
			this.listBoxProfile.DoubleClick += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(128, 256);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "Otwórz";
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
			// CSiteWybierzProjekt
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonAnuluj;
			this.ClientSize = new System.Drawing.Size(328, 296);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBoxProfile);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonAnuluj);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CSiteWybierzProjekt";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Otwórz profil";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void WczytajProfile()
		{
			listBoxProfile.DisplayMember = "nazwa";
			listBoxProfile.ValueMember = "id";
			listBoxProfile.DataSource = CGlobal.Dane.cBase.GetProfiles();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, as on an empty list, the dialog stays open and ProfileId
			// keeps its value.
			if (listBoxProfile.SelectedValue == null)
				return;
			ProfileId = Convert.ToInt32(listBoxProfile.SelectedValue);
			this.DialogResult = DialogResult.OK;
		}
	}
}
