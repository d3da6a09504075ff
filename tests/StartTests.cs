/*
 * Runs the application's entry point end to end and checks the window, the language texts and the
 * exit. Each test first prepares a new database with Pomocnik.NowaBaza, chains steps on a Kroki
 * and passes Program.Main to Uruchom. It then asserts on what the step lambdas copied into locals
 * and on the shared CGlobal.Dane state once Main has returned.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Mailer.Tests
{
	public class StartTests
	{
		[Fact]
		public void Start_shows_main_window_with_language_texts_log_and_status_and_Wyjscie_ends()
		{
			Pomocnik.NowaBaza();
			string[] pasek = null, log = null;
			string strona = null, status = null;
			new Kroki().Gdy<CSite>(site =>
			{
				// Only ToolStripButton items are kept, so separators and other kinds of strip
				// items stay out of the compared array of seven texts.
				pasek = Pomocnik.Pole<ToolStrip>(Pomocnik.Pole<CSiteTop>(site, "cSiteTop"), "toolStrip1").Items
					.Cast<ToolStripItem>().Where(i => i is ToolStripButton).Select(i => i.Text).ToArray();
				strona = Pomocnik.StronaStartowa(site);
				CGlobal.Dane.AddEventLog("komunikat", CGlobal.TypKomunikatu.Warning);
				CGlobal.Dane.SetStatusBar("stan");
				// Item 0 of the log list and of the status strip are read after the two writes, so
				// the test checks that the entries reached the window's controls.
				ListViewItem wpis = Pomocnik.Pole<ListView>(site, "listViewLog").Items[0];
				log = new[] { wpis.Text, wpis.SubItems[1].Text };
				status = Pomocnik.Pole<StatusStrip>(site, "statusStrip1").Items[0].Text;
			}).Wyjscie().Uruchom(Program.Main);

			CLanguage jezyk = CGlobal.Dane.cLanguage;
			Assert.Equal(new[] { jezyk["ToolBarWriteEmail"], jezyk["ToolBarNew"], jezyk["ToolBarOtworz"], jezyk["ToolBarEmails"],
				jezyk["ToolBarOptions"], jezyk["ToolBarHelp"], jezyk["ToolBarExit"] }, pasek);
			// One translation is pinned to a literal, so the test checks the loaded language file
			// and not only that keys match themselves.
			Assert.Equal("Otwórz", jezyk["ToolBarOtworz"]);
			Assert.Contains("Brak otwartego profilu", strona);
			Assert.Equal(new[] { "Ostrzeżenie", "komunikat" }, log);
			Assert.Equal("stan", status);
			// After Wyjscie the database connection must be closed and no form may still be
			// visible.
			Assert.Equal(ConnectionState.Closed, CGlobal.Dane.cBase.connection.State);
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Visible);
		}

		[Fact]
		public void Start_without_database_shows_message_and_ends()
		{
			Pomocnik.NowaBaza();
			// The connection is closed before the file is deleted, and cSite is cleared so the
			// Assert.Null below proves that Main created no main window.
			CGlobal.Dane.cBase.Close();
			File.Delete(Pomocnik.Baza);
			CGlobal.Dane.cSite = null;
			Kroki kroki = new Kroki().Komunikat();
			kroki.Uruchom(Program.Main);

			Assert.Equal(new[] { CGlobal.Dane.cLanguage["CBaseNoBaseFile"] }, kroki.Komunikaty);
			Assert.Null(CGlobal.Dane.cSite);
		}

		[Fact]
		public void Pomoc_hands_the_shipped_help_page_to_the_desktop()
		{
			Pomocnik.NowaBaza();
			string pomoc = Pomocnik.Otwarte(() =>
				new Kroki().Gdy<CSite>(site => Pomocnik.Pasek(site, "toolBarPomoc")).Wyjscie().Uruchom(Program.Main));

			// The string Otwarte returns must equal the UrlHelp text and must resolve under
			// Application.StartupPath, so the help page has to ship beside the executable.
			Assert.Equal(CGlobal.Dane.cLanguage["UrlHelp"], pomoc);
			Assert.Contains("Pomoc", File.ReadAllText(Path.Combine(Application.StartupPath, pomoc)));
		}
	}
}
