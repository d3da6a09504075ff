using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Mailer.Tests
{
	public class RaportTests
	{
		[Fact]
		public void Raport_opens_a_filled_copy_of_the_template_and_says_when_it_is_missing()
		{
			Pomocnik.NowaBaza();
			CGlobal.Dane.cBase.Close();
			string otwarty = Pomocnik.Otwarte(() => new Kroki()
				.Gdy<CSite>(site => Pomocnik.Menu(site, "menuRaport"))
				.Gdy<CSiteRaport>(d => { Pomocnik.Klik(d, "button1"); d.Close(); })
				.Wyjscie().Uruchom(Program.Main));

			string raport = File.ReadAllText(otwarty);
			Assert.Contains("Raport: Czerwony październik", raport);
			Assert.Contains("Środkowa afryka", raport);

			string szablon = Path.Combine(Application.StartupPath, "template", "raport.html");
			File.Move(szablon, szablon + ".bak");
			Kroki kroki = new Kroki()
				.Gdy<CSite>(site => Pomocnik.Menu(site, "menuRaport"))
				.Gdy<CSiteRaport>(d => Pomocnik.Klik(d, "button1"))
				.Komunikat()
				.Gdy<CSiteRaport>(d => d.Close())
				.Wyjscie();
			try
			{
				kroki.Uruchom(Program.Main);
			}
			finally
			{
				File.Move(szablon + ".bak", szablon);
			}
			Assert.Equal(new[] { "Brak szablonu do raportu." }, kroki.Komunikaty);
		}
	}
}
