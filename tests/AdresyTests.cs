/*
 * Drives the add-addresses dialog through Program.Main and checks that addresses the open profile
 * already holds are skipped while new ones join the named group.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Mailer.Tests
{
	public class AdresyTests
	{
		[Fact]
		public void Email_adds_new_addresses_to_a_group_and_skips_those_the_profile_holds()
		{
			Pomocnik.NowaBaza();
			CBase baza = CGlobal.Dane.cBase;
			baza.CreateProfile("Alfa", "", "", "", "", "", "", "", 0, 0);
			baza.CreateProfile("Beta", "", "", "", "", "", "", "", 0, 0);
			baza.CreateGroup(2, "Inni");
			// ola belongs to profile 2, Beta, in its group Inni, so profile 1 does not hold it
			// yet.
			baza.CreateAdres("ola@example.com", "", 2, 1);
			baza.Close();

			string pierwszy = null, drugi = null;
			Action<Form, string> dodaj = (d, adresy) =>
			{
				Pomocnik.Pole<ComboBox>(d, "comboBoxGrupa").Text = "Klienci";
				Pomocnik.Pole<TextBox>(d, "textBoxAdresy").Text = adresy;
				Pomocnik.Klik(d, "buttonDodaj");
			};
			new Kroki()
				.Otworz("Alfa")
				.Gdy<CSite>(site => Pomocnik.Pasek(site, "toolBarEmail"))
				.Gdy<CSiteDodajEmaile>(d =>
				{
					// Each line gives an address and an optional name after a space or after "; ".
					// The blank line adds nothing, so jan, ewa and ola make 3.
					dodaj(d, "jan@example.com Jan Kowalski\r\n\r\newa@example.com\r\nola@example.com; Ola");
					pierwszy = Pomocnik.Pole<Label>(d, "labelWynik").Text;
					// jan and ewa are now in profile 1, so only piotr is added and Klienci grows
					// from 3 to 4.
					dodaj(d, "jan@example.com\r\newa@example.com\r\npiotr@example.com");
					drugi = Pomocnik.Pole<Label>(d, "labelWynik").Text;
					d.Close();
				})
				.Gdy<CSite>(site =>
				{
					CBase b = CGlobal.Dane.cBase;
					int grupa = b.GetIdGroup("Klienci", 1);
					Assert.Equal(4, b.IloscAdresowWGrupie(grupa));
					Assert.Equal("Jan Kowalski", b.GetAdresItem(b.GetIdAdres("jan@example.com", 1), "nazwa"));
					Assert.Equal("Ola", b.GetAdresItem(b.GetIdAdres("ola@example.com", 1), "nazwa"));
					Assert.Equal(grupa, b.GetAdresItemInt(b.GetIdAdres("piotr@example.com", 1), "group_id"));
				})
				.Wyjscie().Uruchom(Program.Main);

			Assert.Equal("3 adresy zostały dodane. Grupa Klienci: 3 adresy.", pierwszy);
			Assert.Equal("1 adres został dodany. Grupa Klienci: 4 adresy.", drugi);
		}
	}
}
