/*
 * Drives the report dialog from the main window. The filled template is both handed to the desktop
 * and saved to a chosen file, and with the template moved away each button shows a message
 * instead.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Mailer.Tests
{
	public class RaportTests
	{
		[Fact]
		public void Raport_fills_the_template_with_the_chosen_month_and_description_for_preview_and_file_and_says_when_it_is_missing()
		{
			Pomocnik.NowaBaza();
			CGlobal.Dane.cBase.Close();
			string zapisany = Path.Combine(Pomocnik.Katalog, "raport-marzec.html");
			// Otwarte gives the path that the program handed to the desktop's handler.
			string otwarty = Pomocnik.Otwarte(() => new Kroki()
				.Gdy<CSite>(site => Pomocnik.Menu(site, "menuRaport"))
				.Gdy<CSiteRaport>(d =>
				{
					ComboBox miesiac = Pomocnik.Pole<ComboBox>(d, "comboBox1");
					TextBox opis = Pomocnik.Pole<TextBox>(d, "textBox1");
					// The month list starts on the current month's Polish name, and the
					// description starts empty.
					Assert.Equal(new CultureInfo("pl-PL").DateTimeFormat.MonthNames[DateTime.Now.Month - 1], miesiac.Text);
					Assert.Equal("", opis.Text);
					miesiac.SelectedIndex = miesiac.FindStringExact("marzec");
					opis.Text = "Wysyłka do stałych klientów";
					// button2 opens the file dialog, which the Plik step answers with the path.
					Pomocnik.Klik(d, "button1");
					Pomocnik.Klik(d, "button2");
				})
				.Plik(zapisany)
				.Gdy<CSiteRaport>(d => d.Close())
				.Wyjscie().Uruchom(Program.Main));

			string raport = File.ReadAllText(otwarty);
			Assert.Contains("Raport: marzec", raport);
			Assert.Contains("<p>Wysyłka do stałych klientów</p>", raport);
			Assert.DoesNotContain("Czerwony październik", raport);
			Assert.DoesNotContain("Środkowa afryka", raport);
			// The opened report and the saved report must be the same text.
			Assert.Equal(raport, File.ReadAllText(zapisany));

			string szablon = Path.Combine(Application.StartupPath, "template", "raport.html");
			File.Move(szablon, szablon + ".bak");
			Kroki kroki = new Kroki()
				.Gdy<CSite>(site => Pomocnik.Menu(site, "menuRaport"))
				.Gdy<CSiteRaport>(d => Pomocnik.Klik(d, "button1"))
				.Komunikat()
				.Gdy<CSiteRaport>(d => Pomocnik.Klik(d, "button2"))
				.Komunikat()
				.Gdy<CSiteRaport>(d => d.Close())
				.Wyjscie();
			try
			{
				kroki.Uruchom(Program.Main);
			}
			finally
			{
				// Restored in finally so that a failed run still leaves the template for later
				// tests.
				File.Move(szablon + ".bak", szablon);
			}
			Assert.Equal(new[] { "Brak szablonu do raportu.", "Brak szablonu do raportu." }, kroki.Komunikaty);
		}
	}
}
