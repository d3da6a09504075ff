/*
 * Checks CLanguage lookups, the Polish plural helpers of CGlobal, and its registry and text-file
 * reads. The constructor gives each test a fresh database and language.
 */
using System;
using System.IO;
using Xunit;

namespace Mailer.Tests
{
	public class HelperTests
	{
		public HelperTests()
		{
			Pomocnik.NowaBaza();
		}

		[Fact]
		public void CLanguage_loads_the_file_looks_up_ignoring_case_and_keeps_the_first_entry()
		{
			CLanguage jezyk = new CLanguage();
			Assert.True(jezyk.Get("pl"));
			Assert.Equal("pl", jezyk.LangCode);
			// Lookups ignore case, and an unknown key gives null.
			Assert.Equal("Wyjście", jezyk["toolbarEXIT"]);
			Assert.Null(jezyk["Brak"]);
			// Adding a key that differs only in case is refused, and the first value stays.
			Assert.False(jezyk.Add("TOOLBAREXIT", "Koniec"));
			Assert.Equal("Wyjście", jezyk["ToolBarExit"]);
			Assert.True(jezyk.Add("Nowy", "1"));
			Assert.Equal("1", jezyk[jezyk.Count - 1]);

			CLanguage brak = new CLanguage();
			// Loading code xx still returns true, with no entries.
			Assert.True(brak.Get("xx"));
			Assert.Equal(0, brak.Count);
		}

		[Fact]
		public void Plural_endings_follow_the_last_digit_with_exactly_one_first()
		{
			CGlobal g = CGlobal.Dane;
			// Only exactly 1 takes the bare form, so 21 gives adresów even though it ends in 1.
			// Last digits 2 to 4 give -y except in the teens, as 12 shows, and -3 also counts by
			// its last digit.
			Assert.Equal("adres", g.Odmien("adres", 1));
			Assert.Equal("adresy", g.Odmien("adres", 3));
			Assert.Equal("adresów", g.Odmien("adres", 5));
			Assert.Equal("adresów", g.Odmien("adres", 10));
			Assert.Equal("adresów", g.Odmien("adres", 21));
			Assert.Equal("adresów", g.Odmien("adres", 12));
			Assert.Equal("adresy", g.Odmien("adres", -3));
			Assert.Equal("dodany", g.OdmienPrzymiotnik("dodan", 1));
			Assert.Equal("dodane", g.OdmienPrzymiotnik("dodan", 22));
			Assert.Equal("dodanych", g.OdmienPrzymiotnik("dodan", 31));
			Assert.Equal("został", g.OdmienCzasownik("został", 1));
			Assert.Equal("zostały", g.OdmienCzasownik("został", 4));
			Assert.Equal("zostało", g.OdmienCzasownik("został", 0));
		}

		[Fact]
		public void Registry_values_and_text_files_read_back()
		{
			// A new key for each run means no earlier value is read back, and a missing key or
			// value gives an empty string.
			string klucz = "Software\\MailerTest\\" + Guid.NewGuid().ToString("N");
			Assert.Equal("", CGlobal.Dane.GetFromRegistry(klucz, "profil"));
			CGlobal.Dane.SetRegistryKey(klucz, "profil", "2");
			Assert.Equal("2", CGlobal.Dane.GetFromRegistry(klucz, "profil"));
			Assert.Equal("", CGlobal.Dane.GetFromRegistry(klucz, "brak"));

			string plik = Path.GetTempFileName();
			File.WriteAllText(plik, "treść\npliku");
			Assert.Equal("treść\npliku", CGlobal.Dane.GetTextFile(plik));
			File.Delete(plik);
			// A missing file makes GetTextFile throw FileNotFoundException.
			Assert.Throws<FileNotFoundException>(() => CGlobal.Dane.GetTextFile(plik));
		}
	}
}
