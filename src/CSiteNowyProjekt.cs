/*
 * One form for two modes chosen by the constructor flag. False gives a new profile with the Pola
 * fields. True also lays out the template fields in a second column and prefills everything from
 * the open profile. The text boxes are created at run time by DodajPola and kept in textBoxes
 * under their column names, which both reading and saving go through. OK either calls
 * CreateProfile and stays open when it returns false, or writes each field and both check boxes
 * back to the open profile.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// New profile (false) saved through CBase.CreateProfile, or the options of the open profile
	/// (true), with the mail_* values that the template keys read.
	/// </summary>
	public class CSiteNowyProjekt : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be set before InitializeComponent, which reads it for the form size, the button
		/// positions and the template column.
		/// </summary>
		private bool Opcje;

		// kolumny tabeli profile i ich etykiety
		private static string[] Pola = { "nazwa", "opis", "nazwa_wyswietlana", "email", "smtp", "port", "login", "haslo" };
		/// <summary>
		/// Each label array must match its field array in length and order, because DodajPola
		/// indexes both by the same i.
		/// </summary>
		private static string[] PolaEtykiety = { "Nazwa profilu", "Opis", "Nazwa wyświetlana", "Adres email", "Serwer SMTP", "Port", "Login", "Hasło" };
		private static string[] PolaSzablonu = { "mail_top", "mail_bottom", "mail_information", "mail_logo", "mail_name", "mail_surname", "mail_company_name", "mail_url", "mail_url_name", "mail_adress_1", "mail_adress_2", "mail_adress_3", "mail_email" };
		private static string[] PolaSzablonuEtykiety = { "Nagłówek {TOP}", "Stopka {BOTTOM}", "Informacja {INFORMATION}", "Logo {LOGO}", "Imię {NAME}", "Nazwisko {SURNAME}", "Firma {COMPANY_NAME}", "Strona WWW {URL}", "Nazwa strony {URL_NAME}", "Adres 1 {ADRESS_1}", "Adres 2 {ADRESS_2}", "Adres 3 {ADRESS_3}", "Email {EMAIL}" };

		/// <summary>
		/// Maps a column name to its TextBox; Pole casts the lookup, so an unknown name gives null
		/// and a NullReferenceException on .Text.
		/// </summary>
		private Hashtable textBoxes = new Hashtable();
		private System.Windows.Forms.CheckBox checkBoxSmtpAuth;
		private System.Windows.Forms.CheckBox checkBoxSsl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAnuluj;

		public CSiteNowyProjekt(bool opcje)
		{
			Opcje = opcje;
			InitializeComponent();
			if (Opcje)
				Wczytaj();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.checkBoxSmtpAuth = new System.Windows.Forms.CheckBox();
			this.checkBoxSsl = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAnuluj = new System.Windows.Forms.Button();
			this.SuspendLayout();
			DodajPola(Pola, PolaEtykiety, 16);
			if (Opcje)
				DodajPola(PolaSzablonu, PolaSzablonuEtykiety, 376);
			// 
			// checkBoxSmtpAuth
			// 
			this.checkBoxSmtpAuth.Location = new System.Drawing.Point(152, 224);
			this.checkBoxSmtpAuth.Name = "smtp_auth";
			this.checkBoxSmtpAuth.Size = new System.Drawing.Size(200, 20);
			this.checkBoxSmtpAuth.Text = "Serwer wymaga logowania";
			// 
			// checkBoxSsl
			// 
			this.checkBoxSsl.Location = new System.Drawing.Point(152, 248);
			this.checkBoxSsl.Name = "ssl";
			this.checkBoxSsl.Size = new System.Drawing.Size(200, 20);
			this.checkBoxSsl.Text = "Połączenie SSL";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(168, Opcje ? 376 : 288);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonAnuluj
			// 
			this.buttonAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAnuluj.Location = new System.Drawing.Point(264, Opcje ? 376 : 288);
			this.buttonAnuluj.Name = "buttonAnuluj";
			this.buttonAnuluj.Size = new System.Drawing.Size(88, 24);
			this.buttonAnuluj.Text = "Anuluj";
			// 
			// CSiteNowyProjekt
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonAnuluj;
			this.ClientSize = new System.Drawing.Size(Opcje ? 736 : 368, Opcje ? 416 : 328);
			this.Controls.Add(this.checkBoxSmtpAuth);
			this.Controls.Add(this.checkBoxSsl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonAnuluj);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CSiteNowyProjekt";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = Opcje ? "Opcje profilu" : "Nowy profil";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		// etykieta i pole tekstowe dla każdej kolumny, jedno pod drugim
		private void DodajPola(string[] pola, string[] etykiety, int x)
		{
			for (int i = 0; i < pola.Length; i++)
			{
				Label label = new Label();
				// Rows are 26 px apart and labels sit 3 px lower to line up with the box text. The
				// 8 profile rows end at y 198, above the check boxes at 224. The 13 template rows
				// at x 376 end at y 328, so the buttons move to 376 in options mode.
				label.Location = new System.Drawing.Point(x, 19 + i * 26);
				label.Size = new System.Drawing.Size(136, 16);
				label.Text = etykiety[i];
				TextBox textBox = new TextBox();
				textBox.Location = new System.Drawing.Point(x + 136, 16 + i * 26);
				textBox.Name = pola[i];
				textBox.Size = new System.Drawing.Size(200, 20);
				if (pola[i] == "haslo")
					textBox.PasswordChar = '*';
				textBoxes[pola[i]] = textBox;
				this.Controls.Add(label);
				this.Controls.Add(textBox);
			}
		}

		private string Pole(string nazwa)
		{
			return ((TextBox)textBoxes[nazwa]).Text;
		}

		// odczyt otwartego profilu
		private void Wczytaj()
		{
			foreach (string pole in textBoxes.Keys)
				((TextBox)textBoxes[pole]).Text = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, pole);
			checkBoxSmtpAuth.Checked = CGlobal.Dane.cBase.GetProfileItemBool(CGlobal.Dane.ProfileId, "smtp_auth");
			checkBoxSsl.Checked = CGlobal.Dane.cBase.GetProfileItemBool(CGlobal.Dane.ProfileId, "ssl");
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (!Opcje)
			{
				// Arguments follow CreateProfile's parameter order, not the Pola order; port goes
				// as text and the check boxes as 1 or 0.
				if (!CGlobal.Dane.cBase.CreateProfile(Pole("nazwa"), Pole("opis"), Pole("nazwa_wyswietlana"), Pole("smtp"), Pole("login"), Pole("haslo"), Pole("email"), Pole("port"), checkBoxSmtpAuth.Checked ? 1 : 0, checkBoxSsl.Checked ? 1 : 0))
					return;
			}
			else
			{
				int id = CGlobal.Dane.ProfileId;
				// The name has its own update call, so the loop below skips "nazwa".
				CGlobal.Dane.cBase.UpdateProfileNazwa(id, Pole("nazwa"));
				foreach (string pole in textBoxes.Keys)
				{
					if (pole != "nazwa")
						CGlobal.Dane.cBase.UpdateProfileItem(id, pole, Pole(pole));
				}
				// These two values are passed as bool, unlike the 1/0 ints given to CreateProfile.
				CGlobal.Dane.cBase.UpdateProfileItem(id, "smtp_auth", checkBoxSmtpAuth.Checked);
				CGlobal.Dane.cBase.UpdateProfileItem(id, "ssl", checkBoxSsl.Checked);
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
