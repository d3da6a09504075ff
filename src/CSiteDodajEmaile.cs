/*
 * Resolves the group by the name typed or picked in the combo box, creating it when GetIdGroup
 * returns 0. It splits each non-empty line into an address and an optional name, skips addresses
 * the profile already has, and counts each successful CreateAdres. It reports the added count and
 * the group's new total in the label and the event log. Then it reloads the group list and
 * restores the name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Adds addresses, one a line with an optional display name after it, to a group of the open
	/// profile; an address that the profile already holds is skipped.
	/// </summary>
	public class CSiteDodajEmaile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxGrupa;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxAdresy;
		private System.Windows.Forms.Label labelWynik;
		private System.Windows.Forms.Button buttonDodaj;
		private System.Windows.Forms.Button buttonZamknij;

		public CSiteDodajEmaile()
		{
			InitializeComponent();
			WczytajGrupy();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxGrupa = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxAdresy = new System.Windows.Forms.TextBox();
			this.labelWynik = new System.Windows.Forms.Label();
			this.buttonDodaj = new System.Windows.Forms.Button();
			this.buttonZamknij = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Grupa (wybierz istniejącą lub wpisz nową nazwę)";
			// 
			// comboBoxGrupa
			// 
			this.comboBoxGrupa.Location = new System.Drawing.Point(16, 32);
			this.comboBoxGrupa.Name = "comboBoxGrupa";
			this.comboBoxGrupa.Size = new System.Drawing.Size(240, 21);
			this.comboBoxGrupa.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(440, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Adresy, jeden w wierszu, po adresie opcjonalnie nazwa";
			// 
			// textBoxAdresy
			// 
			this.textBoxAdresy.Location = new System.Drawing.Point(16, 84);
			this.textBoxAdresy.Multiline = true;
			this.textBoxAdresy.Name = "textBoxAdresy";
			this.textBoxAdresy.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxAdresy.Size = new System.Drawing.Size(440, 200);
			this.textBoxAdresy.TabIndex = 3;
			// 
			// labelWynik
			// 
			this.labelWynik.Location = new System.Drawing.Point(16, 292);
			this.labelWynik.Name = "labelWynik";
			this.labelWynik.Size = new System.Drawing.Size(440, 32);
			this.labelWynik.TabIndex = 4;
			// 
			// buttonDodaj
			// 
			this.buttonDodaj.Location = new System.Drawing.Point(272, 332);
			this.buttonDodaj.Name = "buttonDodaj";
			this.buttonDodaj.Size = new System.Drawing.Size(88, 24);
			this.buttonDodaj.TabIndex = 5;
			this.buttonDodaj.Text = "Dodaj";
			this.buttonDodaj.Click += new System.EventHandler(this.buttonDodaj_Click);
			// 
			// buttonZamknij
			// 
			this.buttonZamknij.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonZamknij.Location = new System.Drawing.Point(368, 332);
			this.buttonZamknij.Name = "buttonZamknij";
			this.buttonZamknij.Size = new System.Drawing.Size(88, 24);
			this.buttonZamknij.TabIndex = 6;
			this.buttonZamknij.Text = "Zamknij";
			// 
			// CSiteDodajEmaile
			// 
			this.CancelButton = this.buttonZamknij;
			this.ClientSize = new System.Drawing.Size(472, 372);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBoxGrupa);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxAdresy);
			this.Controls.Add(this.labelWynik);
			this.Controls.Add(this.buttonDodaj);
			this.Controls.Add(this.buttonZamknij);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CSiteDodajEmaile";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dodaj adresy";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		// grupy otwartego profilu
		private void WczytajGrupy()
		{
			comboBoxGrupa.Items.Clear();
			foreach (DataRow row in CGlobal.Dane.cBase.GetGroups(CGlobal.Dane.ProfileId).Rows)
				comboBoxGrupa.Items.Add(row["nazwa"].ToString());
		}

		private void buttonDodaj_Click(object sender, System.EventArgs e)
		{
			int profile_id = CGlobal.Dane.ProfileId;
			string grupa = comboBoxGrupa.Text.Trim();
			int group_id = CGlobal.Dane.cBase.GetIdGroup(grupa, profile_id);
			// 0 means no such group; after CreateGroup the lookup repeats to get the new id.
			if (group_id == 0)
			{
				CGlobal.Dane.cBase.CreateGroup(profile_id, grupa);
				group_id = CGlobal.Dane.cBase.GetIdGroup(grupa, profile_id);
			}

			int dodane = 0;
			foreach (string linia in textBoxAdresy.Lines)
			{
				string adres = linia.Trim();
				if (adres.Length == 0)
					continue;
				// po adresie: spacja, przecinek lub średnik i nazwa
				string nazwa = "";
				int koniec = adres.IndexOfAny(new char[] { ' ', '\t', ',', ';' });
				if (koniec > 0)
				{
					nazwa = adres.Substring(koniec + 1).Trim();
					adres = adres.Substring(0, koniec);
				}
				// The check covers the whole profile, not the group, so an address already in
				// another group is neither added nor moved.
				if (CGlobal.Dane.cBase.GetIdAdres(adres, profile_id) != 0)
					continue;
				if (CGlobal.Dane.cBase.CreateAdres(adres, nazwa, profile_id, group_id))
					dodane++;
			}

			// The total is read after inserting, so it includes both the new and the earlier
			// addresses of the group.
			int w_grupie = CGlobal.Dane.cBase.IloscAdresowWGrupie(group_id);
			labelWynik.Text = dodane + " " + CGlobal.Dane.Odmien("adres", dodane) + " " + CGlobal.Dane.OdmienCzasownik("został", dodane) + " " + CGlobal.Dane.OdmienPrzymiotnik("dodan", dodane)
				+ ". Grupa " + grupa + ": " + w_grupie + " " + CGlobal.Dane.Odmien("adres", w_grupie) + ".";
			CGlobal.Dane.AddEventLog(labelWynik.Text);
			// Reloading adds a newly created group to the list, and the name is then put back into
			// the box.
			WczytajGrupy();
			comboBoxGrupa.Text = grupa;
		}
	}
}
