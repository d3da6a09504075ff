/*
 * Runs Program.Main and drives the main window and its dialogs to create, open and edit profiles
 * and to keep a note for each profile. Each test first writes its profiles to a new database and
 * closes it, so that Program.Main opens the file itself.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Mailer.Tests
{
	public class ProfileTests
	{
		static void Wpisz(Form okno, string pole, string tekst)
		{
			Pomocnik.Pole<TextBox>(okno, pole).Text = tekst;
		}

		static void Profile(params string[] nazwy)
		{
			Pomocnik.NowaBaza();
			foreach (string nazwa in nazwy)
				CGlobal.Dane.cBase.CreateProfile(nazwa, "", "", "smtp." + nazwa, "", "", nazwa + "@example.com", "", 0, 0);
			CGlobal.Dane.cBase.Close();
		}

		[Fact]
		public void Nowy_stores_the_profile_with_port_25_and_opens_it()
		{
			// Stary takes id 1, so the new profile is expected as 2.
			Profile("Stary");
			string strona = null, port = null;
			int id = 0;
			new Kroki()
				.Gdy<CSite>(site => Pomocnik.Pasek(site, "toolBarNowy"))
				.Gdy<CSiteNowyProjekt>(d =>
				{
					// The port is left empty, which is expected to be stored as 25.
					Wpisz(d, "nazwa", "Sklep");
					Wpisz(d, "smtp", "localhost");
					Pomocnik.Pole<CheckBox>(d, "smtp_auth").Checked = true;
					Pomocnik.Klik(d, "buttonOK");
				})
				.Gdy<CSite>(site =>
				{
					// Read once the main window is back on top, after the new profile has been
					// opened.
					strona = Pomocnik.StronaStartowa(site);
					id = CGlobal.Dane.ProfileId;
					port = CGlobal.Dane.cBase.GetProfileItem(id, "port");
					Assert.True(CGlobal.Dane.cBase.GetProfileItemBool(id, "smtp_auth"));
				})
				.Wyjscie().Uruchom(Program.Main);

			Assert.Equal(2, id);
			Assert.Equal("25", port);
			Assert.Contains("Profil: Sklep", strona);
			// The start page of a profile with no addresses shows 0 adresów.
			Assert.Contains("0 adresów", strona);
		}

		[Fact]
		public void Otworz_switches_between_profiles()
		{
			Profile("Alfa", "Beta");
			int beta = 0, alfa = 0;
			string strona = null;
			// Opening Beta and then Alfa changes ProfileId to 2 and then to 1.
			new Kroki()
				.Otworz("Beta").Gdy<CSite>(site => { beta = CGlobal.Dane.ProfileId; strona = Pomocnik.StronaStartowa(site); })
				.Otworz("Alfa").Gdy<CSite>(site => alfa = CGlobal.Dane.ProfileId)
				.Wyjscie().Uruchom(Program.Main);

			Assert.Equal(2, beta);
			Assert.Contains("Profil: Beta", strona);
			Assert.Equal(1, alfa);
		}

		[Fact]
		public void Opcje_show_and_change_the_open_profile_with_template_values()
		{
			Profile("Alfa", "Beta");
			string pokazany = null, smtp = null, gora = null, inny = null;
			bool ssl = false;
			new Kroki()
				.Otworz("Alfa")
				.Gdy<CSite>(site => Pomocnik.Pasek(site, "toolBarOpcje"))
				.Gdy<CSiteNowyProjekt>(d =>
				{
					// Opcje opens the same dialog as Nowy, filled from the open profile.
					pokazany = Pomocnik.Pole<TextBox>(d, "smtp").Text;
					Wpisz(d, "smtp", "127.0.0.1");
					Wpisz(d, "mail_top", "Witamy");
					Pomocnik.Pole<CheckBox>(d, "ssl").Checked = true;
					Pomocnik.Klik(d, "buttonOK");
				})
				.Gdy<CSite>(site =>
				{
					smtp = CGlobal.Dane.cBase.GetProfileItem(1, "smtp");
					gora = CGlobal.Dane.cBase.GetProfileItem(1, "mail_top");
					ssl = CGlobal.Dane.cBase.GetProfileItemBool(1, "ssl");
					inny = CGlobal.Dane.cBase.GetProfileItem(2, "smtp");
				})
				.Wyjscie().Uruchom(Program.Main);

			Assert.Equal("smtp.Alfa", pokazany);
			Assert.Equal("127.0.0.1", smtp);
			Assert.Equal("Witamy", gora);
			Assert.True(ssl);
			// Saving edits only profile 1, and Beta keeps its own server.
			Assert.Equal("smtp.Beta", inny);
		}

		[Fact]
		public void Notatka_belongs_to_the_open_profile()
		{
			Profile("Alfa", "Beta");
			string wBecie = null, wAlfie = null;
			// The note written under Alfa is not shown under Beta and comes back when Alfa is
			// opened again. The later note dialogs close without OK.
			new Kroki()
				.Otworz("Alfa")
				.Gdy<CSite>(site => Pomocnik.Menu(site, "menuNotatka"))
				.Gdy<CSiteNotatka>(d => { Wpisz(d, "textBoxNotatka", "Zadzwonić do klienta"); Pomocnik.Klik(d, "buttonOK"); })
				.Otworz("Beta")
				.Gdy<CSite>(site => Pomocnik.Menu(site, "menuNotatka"))
				.Gdy<CSiteNotatka>(d => { wBecie = Pomocnik.Pole<TextBox>(d, "textBoxNotatka").Text; d.Close(); })
				.Otworz("Alfa")
				.Gdy<CSite>(site => Pomocnik.Menu(site, "menuNotatka"))
				.Gdy<CSiteNotatka>(d => { wAlfie = Pomocnik.Pole<TextBox>(d, "textBoxNotatka").Text; d.Close(); })
				.Wyjscie().Uruchom(Program.Main);

			Assert.Equal("", wBecie);
			Assert.Equal("Zadzwonić do klienta", wAlfie);
		}
	}
}
