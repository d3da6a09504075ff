/*
 * Exercises CBase directly on a new database: profile, address and group rows, counts that depend
 * on CGlobal.Dane.ProfileId, SQL in Jet's dialect, and the 0, empty or false results it gives on
 * failure. xUnit builds a new instance for each test, so the constructor gives each test its own
 * empty file.
 */
using System;
using Xunit;

namespace Mailer.Tests
{
	/// <summary>CBase's SQL as written for Jet, against the schema through the OleDb stand-in.</summary>
	public class CBaseTests
	{
		CBase baza;

		public CBaseTests()
		{
			Pomocnik.NowaBaza();
			baza = CGlobal.Dane.cBase;
		}

		[Fact]
		public void Profiles_insert_read_update_and_delete()
		{
			// An empty table gives 0, and ids then count up from 1 in insert order.
			Assert.Equal(0, baza.GetLastProfileId());
			Assert.True(baza.CreateProfile("Alfa", "opis", "Alfa SA", "smtp.alfa", "login", "haslo", "a@alfa.pl", "", 1, 0));
			Assert.True(baza.CreateProfile("Beta", "", "", "", "", "", "", "587", 0, 1));
			Assert.Equal(2, baza.GetLastProfileId());
			Assert.Equal(2, baza.IloscProfili());
			// Profile 1 was created with an empty port, and the test expects 25 back.
			Assert.Equal("25", baza.GetProfileItem(1, "port"));
			Assert.Equal("587", baza.GetProfileItem(2, "port"));
			// The last two CreateProfile arguments are smtp_auth and ssl, read back as bool.
			Assert.True(baza.GetProfileItemBool(1, "smtp_auth"));
			Assert.False(baza.GetProfileItemBool(1, "ssl"));

			baza.UpdateProfileNazwa(1, "Gamma");
			baza.UpdateProfileItem(1, "mail_top", (string)null);
			baza.UpdateProfileItem(1, "ssl", true);
			// A negative int is expected to read back as 0, while profile 2's ssl keeps the 1 it
			// was created with.
			baza.UpdateProfileItem(2, "smtp_auth", -4);
			Assert.Equal("Gamma", baza.GetProfileNazwa(1));
			Assert.Equal("", baza.GetProfileItem(1, "mail_top"));
			Assert.True(baza.GetProfileItemBool(1, "ssl"));
			Assert.Equal(0, baza.GetProfileItemInt(2, "smtp_auth"));
			Assert.Equal(1, baza.GetProfileItemInt(2, "ssl"));

			baza.CreateAdres("x@alfa.pl", "", 1, 0);
			baza.CreateAdres("y@beta.pl", "", 2, 0);
			Assert.True(baza.DeleteProfile(1));
			Assert.Equal(1, baza.IloscProfili());
			Assert.Equal(0, baza.GetIdAdres("x@alfa.pl", 1));
			Assert.NotEqual(0, baza.GetIdAdres("y@beta.pl", 2));

			baza.Close();
			baza.FastOpen();
			Assert.Equal("Beta", baza.GetProfileNazwa(2));
		}

		[Fact]
		public void Addresses_and_groups_count_per_profile_and_group()
		{
			baza.CreateGroup(1, "Klienci");
			baza.CreateGroup(1, "Inni");
			baza.CreateGroup(2, "Klienci");
			// Group ids run across profiles: Klienci of profile 1 is 1, Inni is 2 and Klienci of
			// profile 2 is 3. A name is looked up within one profile, and an unknown one gives 0.
			int klienci = baza.GetIdGroup("Klienci", 1);
			Assert.Equal(1, klienci);
			Assert.Equal(3, baza.GetIdGroup("Klienci", 2));
			Assert.Equal(0, baza.GetIdGroup("Brak", 1));
			baza.CreateAdres("a@x.pl", "A", 1, klienci);
			baza.CreateAdres("b@x.pl", "B", 1, klienci);
			baza.CreateAdres("c@x.pl", "C", 1, 2);
			baza.CreateAdres("a@x.pl", "A", 2, 3);
			int a = baza.GetIdAdres("a@x.pl", 1);
			Assert.Equal(1, a);
			Assert.Equal(4, baza.GetIdAdres("a@x.pl", 2));
			Assert.Equal(0, baza.GetIdAdres("a@x.pl", 3));

			// IloscAdresowWGrupie counts within CGlobal.Dane.ProfileId, and group 0 means every
			// group: profile 1 holds a, b and c, while profile 2 holds only its own a.
			CGlobal.Dane.ProfileId = 1;
			Assert.Equal(2, baza.IloscAdresowWGrupie(klienci));
			Assert.Equal(3, baza.IloscAdresowWGrupie(0));
			CGlobal.Dane.ProfileId = 2;
			Assert.Equal(1, baza.IloscAdresowWGrupie(0));

			baza.UpdateAdresy(a, "Adam", true);
			Assert.Equal(3, baza.IloscAdresowWszystkich());
			Assert.Equal("Adam", baza.GetAdresItem(a, "nazwa"));
			// With false and the extra url and kraj arguments, the name Adam stays and the total
			// goes from 3 to 4.
			baza.UpdateAdresy(a, "http://x.pl", false, "PL");
			Assert.Equal("Adam", baza.GetAdresItem(a, "nazwa"));
			Assert.Equal("http://x.pl", baza.GetAdresItem(a, "url"));
			Assert.Equal("PL", baza.GetAdresItem(a, "kraj"));
			Assert.Equal(4, baza.IloscAdresowWszystkich());

			baza.UpdateAdresItem(a, "skrypt_id", 7);
			baza.UpdateAdresItem(a, "email", "adam@x.pl");
			Assert.Equal(1, baza.IloscAdresow(7));
			Assert.Equal(7, baza.GetAdresItemInt(a, "skrypt_id"));
			Assert.Equal("adam@x.pl", baza.GetAdresItem(a, "email"));
			baza.UpdateAdresItem(a, "skrypt_id", -2);
			Assert.Equal(0, baza.GetAdresItemInt(a, "skrypt_id"));

			baza.UpdateGroupItem(2, "nazwa", "Pozostali");
			// Moving group 2 to profile 2 makes it found there under its new name.
			baza.UpdateGroupItem(2, "profile_id", 2);
			Assert.Equal("Pozostali", baza.GetGroupItem(2, "nazwa"));
			Assert.Equal(2, baza.GetIdGroup("Pozostali", 2));

			baza.DeleteAdres(a);
			Assert.Equal(0, baza.GetIdAdres("adam@x.pl", 1));
			// Deleting a group leaves its addresses. b still counts under the old group id until
			// DeleteAdresyFromGroup, and c remains in profile 1.
			baza.DeleteGroup(klienci);
			Assert.Equal(0, baza.GetIdGroup("Klienci", 1));
			CGlobal.Dane.ProfileId = 1;
			Assert.Equal(1, baza.IloscAdresowWGrupie(klienci));
			baza.DeleteAdresyFromGroup(klienci);
			Assert.Equal(0, baza.IloscAdresowWGrupie(klienci));
			Assert.Equal(1, baza.IloscAdresowWGrupie(0));
		}

		[Fact]
		public void Jet_sql_with_Now_Format_and_Delete_star_runs_as_written()
		{
			// All kolejka rows but row 3 get today's date. Of those, rows 1 and 2 are profile 1
			// and not deleted, and only row 1 has status 1, which gives 2 and 1.
			CGlobal.Dane.ProfileId = 1;
			Assert.True(baza.Query("INSERT INTO kolejka (profil_id, status) VALUES (1, 1)"));
			Assert.True(baza.Query("INSERT INTO kolejka (profil_id) VALUES (1)"));
			Assert.True(baza.Query("INSERT INTO kolejka (profil_id, status, data_wykonania) VALUES (1, 1, '2001-01-01 10:00:00')"));
			Assert.True(baza.Query("INSERT INTO kolejka (profil_id, status) VALUES (2, 1)"));
			Assert.True(baza.Query("INSERT INTO kolejka (profil_id, status, deleted) VALUES (1, 1, 1)"));
			Assert.Equal(0, baza.IloscWykonanychDzisiaj());
			for (int id = 1; id <= 5; id++)
				if (id != 3)
					Assert.True(baza.SetDateWykonaniaKolejki(id));
			Assert.Equal(2, baza.IloscWykonanychDzisiaj());
			Assert.Equal(1, baza.IloscWykonanychDzisiajDobrze());

			Assert.True(baza.DodajWersje("kopia1"));
			Assert.True(baza.DodajWersje("kopia2"));
			Assert.Equal(2, baza.WersjaBazy());
			Assert.True(baza.CzyscWersje());
			Assert.Equal(0, baza.WersjaBazy());

			Assert.Equal(0, baza.GetLastSkryptId());
			baza.Query("INSERT INTO skrypty DEFAULT VALUES");
			Assert.Equal(1, baza.GetLastSkryptId());
			baza.Query("INSERT INTO kategorie (url) VALUES ('a')");
			Assert.True(baza.UpdateKategorie(1, "http://k.pl", true, "1", "2", "3"));
			// DELETE *, a bracketed column and a double-quoted string are Jet syntax that must
			// still run.
			Assert.True(baza.Query("DELETE * FROM kategorie WHERE [url]=\"http://k.pl\" AND deleted=1"));
		}

		[Fact]
		public void Failures_give_0_empty_or_false()
		{
			Assert.Equal("", baza.GetProfileItem(9, "smtp"));
			Assert.Equal("", baza.GetProfileNazwa(9));
			Assert.False(baza.Query("SELECT FROM"));
			Assert.NotEmpty(baza.LastErrorMessage);

			// Three message boxes are expected, one for each failing call inside the run: the bad
			// column name, the null port and the read after Close.
			Kroki kroki = new Kroki().Komunikat().Komunikat().Komunikat();
			// "?" and true are overwritten only if the calls return, so the asserts show that each
			// call returned its failure value.
			string kolumna = "?", adres = "?";
			bool profil = true;
			kroki.Uruchom(() =>
			{
				kolumna = baza.GetProfileItem(1, "brak]kolumny");
				profil = baza.CreateProfile("Alfa", "", "", "", "", "", "", null, 0, 0);
				baza.Close();
				adres = baza.GetAdresItem(1, "email");
			});
			Assert.Equal("", kolumna);
			Assert.False(profil);
			Assert.Equal("", adres);
			Assert.Equal(3, kroki.Komunikaty.Count);
			Assert.Equal(0, baza.WersjaBazy());
			Assert.Equal(0, baza.IloscProfili());
			Assert.False(baza.DodajWersje("x"));
		}
	}
}
