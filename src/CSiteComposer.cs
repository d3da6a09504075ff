/*
 * Sends a message to the open profile's groups through a CKolejka run. At construction, the group
 * names go into the checked list and their ids into grupyId at the same positions. A caller sets
 * Content and then calls WczytajContent to fill the body. Wyślij turns the checked positions into
 * ids and builds a CKolejka from the subject, body, HTML flag, attachment paths and those ids. It
 * subscribes the progress and button handlers and starts the run with the open profile id.
 * Zatrzymaj stops the latest run.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Shows the filled template and sends it through CKolejka to the chosen groups of the open
	/// profile (none chosen: every address of the profile), with the attachments added.
	/// </summary>
	public class CSiteComposer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Setting this alone changes nothing on screen; WczytajContent copies it into the body
		/// box.
		/// </summary>
		public string Content;

		private CKolejka cKolejka;
		/// <summary>
		/// Parallel to checkedListBoxGrupy.Items: entry i is the id of list item i, so both must be
		/// filled together and never reordered.
		/// </summary>
		private ArrayList grupyId = new ArrayList();

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxTemat;
		private System.Windows.Forms.TextBox textBoxTresc;
		private System.Windows.Forms.CheckBox checkBoxHtml;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckedListBox checkedListBoxGrupy;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox listBoxZalaczniki;
		private System.Windows.Forms.Button buttonZalacznik;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.ListBox listBoxKomunikaty;
		private System.Windows.Forms.Button buttonWyslij;
		private System.Windows.Forms.Button buttonStop;

		public CSiteComposer()
		{
			InitializeComponent();
			WczytajGrupy();
		}

		public void WczytajContent()
		{
			textBoxTresc.Text = Content;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxTemat = new System.Windows.Forms.TextBox();
			this.textBoxTresc = new System.Windows.Forms.TextBox();
			this.checkBoxHtml = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.checkedListBoxGrupy = new System.Windows.Forms.CheckedListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.listBoxZalaczniki = new System.Windows.Forms.ListBox();
			this.buttonZalacznik = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.listBoxKomunikaty = new System.Windows.Forms.ListBox();
			this.buttonWyslij = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Temat";
			// 
			// textBoxTemat
			// 
			this.textBoxTemat.Location = new System.Drawing.Point(72, 16);
			this.textBoxTemat.Name = "textBoxTemat";
			this.textBoxTemat.Size = new System.Drawing.Size(488, 20);
			this.textBoxTemat.TabIndex = 1;
			// 
			// textBoxTresc
			// 
			this.textBoxTresc.Location = new System.Drawing.Point(16, 48);
			this.textBoxTresc.Multiline = true;
			this.textBoxTresc.Name = "textBoxTresc";
			this.textBoxTresc.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxTresc.Size = new System.Drawing.Size(544, 280);
			this.textBoxTresc.TabIndex = 2;
			this.textBoxTresc.WordWrap = false;
			// 
			// checkBoxHtml
			// 
			this.checkBoxHtml.Checked = true;
			this.checkBoxHtml.Location = new System.Drawing.Point(16, 336);
			this.checkBoxHtml.Name = "checkBoxHtml";
			this.checkBoxHtml.Size = new System.Drawing.Size(160, 20);
			this.checkBoxHtml.TabIndex = 3;
			this.checkBoxHtml.Text = "Wiadomość HTML";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(576, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(200, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Grupy (żadna: wszystkie adresy)";
			// 
			// checkedListBoxGrupy
			// 
			this.checkedListBoxGrupy.CheckOnClick = true;
			this.checkedListBoxGrupy.Location = new System.Drawing.Point(576, 36);
			this.checkedListBoxGrupy.Name = "checkedListBoxGrupy";
			this.checkedListBoxGrupy.Size = new System.Drawing.Size(200, 140);
			this.checkedListBoxGrupy.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(576, 188);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(200, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Załączniki";
			// 
			// listBoxZalaczniki
			// 
			this.listBoxZalaczniki.Location = new System.Drawing.Point(576, 208);
			this.listBoxZalaczniki.Name = "listBoxZalaczniki";
			this.listBoxZalaczniki.Size = new System.Drawing.Size(200, 95);
			this.listBoxZalaczniki.TabIndex = 7;
			// 
			// buttonZalacznik
			// 
			this.buttonZalacznik.Location = new System.Drawing.Point(576, 308);
			this.buttonZalacznik.Name = "buttonZalacznik";
			this.buttonZalacznik.Size = new System.Drawing.Size(120, 24);
			this.buttonZalacznik.TabIndex = 8;
			this.buttonZalacznik.Text = "Dodaj załącznik";
			this.buttonZalacznik.Click += new System.EventHandler(this.buttonZalacznik_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 364);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(760, 16);
			this.progressBar1.TabIndex = 9;
			// 
			// listBoxKomunikaty
			// 
			this.listBoxKomunikaty.HorizontalScrollbar = true;
			this.listBoxKomunikaty.Location = new System.Drawing.Point(16, 388);
			this.listBoxKomunikaty.Name = "listBoxKomunikaty";
			this.listBoxKomunikaty.Size = new System.Drawing.Size(760, 108);
			this.listBoxKomunikaty.TabIndex = 10;
			// 
			// buttonWyslij
			// 
			this.buttonWyslij.Location = new System.Drawing.Point(592, 508);
			this.buttonWyslij.Name = "buttonWyslij";
			this.buttonWyslij.Size = new System.Drawing.Size(88, 24);
			this.buttonWyslij.TabIndex = 11;
			this.buttonWyslij.Text = "Wyślij";
			this.buttonWyslij.Click += new System.EventHandler(this.buttonWyslij_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.Enabled = false;
			this.buttonStop.Location = new System.Drawing.Point(688, 508);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(88, 24);
			this.buttonStop.TabIndex = 12;
			this.buttonStop.Text = "Zatrzymaj";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// CSiteComposer
			// 
			this.ClientSize = new System.Drawing.Size(792, 548);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxTemat);
			this.Controls.Add(this.textBoxTresc);
			this.Controls.Add(this.checkBoxHtml);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkedListBoxGrupy);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.listBoxZalaczniki);
			this.Controls.Add(this.buttonZalacznik);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.listBoxKomunikaty);
			this.Controls.Add(this.buttonWyslij);
			this.Controls.Add(this.buttonStop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CSiteComposer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Nowa wiadomość";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		// grupy otwartego profilu
		private void WczytajGrupy()
		{
			foreach (DataRow row in CGlobal.Dane.cBase.GetGroups(CGlobal.Dane.ProfileId).Rows)
			{
				grupyId.Add(Convert.ToInt32(row["id"]));
				checkedListBoxGrupy.Items.Add(row["nazwa"].ToString());
			}
		}

		private void buttonZalacznik_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
				listBoxZalaczniki.Items.Add(dialog.FileName);
		}

		private void buttonWyslij_Click(object sender, System.EventArgs e)
		{
			ArrayList group_ids = new ArrayList();
			// CheckedIndices gives item positions, which map through grupyId to ids; with nothing
			// checked the list stays empty.
			foreach (int i in checkedListBoxGrupy.CheckedIndices)
				group_ids.Add(grupyId[i]);

			listBoxKomunikaty.Items.Clear();
			// new ArrayList copies the attachment paths, so files added later do not change this
			// run.
			cKolejka = new CKolejka(textBoxTemat.Text, textBoxTresc.Text, checkBoxHtml.Checked, new ArrayList(listBoxZalaczniki.Items), group_ids);
			// Each click builds a new CKolejka, and cKolejka then refers only to the latest one.
			cKolejka.OnKolejkaChange += new CKolejka.DOnKolejkaChange(KolejkaChange);
			cKolejka.SwitchThreadButton += new CKolejka.DSwitchThreadButton(SwitchThreadButton);

			CKolejkaInfo cKolejkaInfo = new CKolejkaInfo();
			cKolejkaInfo.ProfileId = CGlobal.Dane.ProfileId;
			cKolejka.Start(cKolejkaInfo);
		}

		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			// buttonStop starts disabled and is enabled only by SwitchThreadButton, which is
			// subscribed after cKolejka is assigned.
			cKolejka.Stop();
		}

		// pierwszy komunikat "VALUE" niesie liczbę adresów
		private void KolejkaChange(int percentage, string msg)
		{
			// For "VALUE" the first argument is the address count, not a percentage; e.g.
			// ("VALUE", 250) sets Maximum to 250 and resets Value to 0.
			if (msg == "VALUE")
			{
				progressBar1.Maximum = percentage;
				progressBar1.Value = 0;
				return;
			}
			// Math.Min clamps, e.g. 260 against Maximum 250 gives 250; a ProgressBar throws
			// ArgumentOutOfRangeException for a Value above Maximum.
			progressBar1.Value = Math.Min(percentage, progressBar1.Maximum);
			listBoxKomunikaty.Items.Add(msg);
			listBoxKomunikaty.TopIndex = listBoxKomunikaty.Items.Count - 1;
		}

		private void SwitchThreadButton(bool state)
		{
			// true means a run is active: Wyślij is off and Zatrzymaj is on, and false reverses
			// both.
			buttonWyslij.Enabled = !state;
			buttonStop.Enabled = state;
		}
	}
}
