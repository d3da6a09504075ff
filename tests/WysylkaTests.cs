/*
 * Sends real mail through the program against a local SMTP server and then inspects what arrived.
 * SerwerSmtp starts an aiosmtpd process on a free loopback port; the test class shares one
 * instance as a fixture, and Wiadomosci reads the delivered files. Profil builds a profile with
 * two groups and three addresses. Wyslij drives the toolbar, the template picker and the composer,
 * and the tests check the delivered messages or the composer's message list. The queue test skips
 * the forms, calls CKolejka directly and uses its own server, because the shared one keeps earlier
 * mail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace Mailer.Tests
{
	/// <summary>Debian's aiosmtpd on 127.0.0.1, writing each message it takes to a maildir.</summary>
	public class SerwerSmtp : IDisposable
	{
		/// <summary>
		/// Binding to port 0 lets the system pick a free loopback port, and the listener is stopped
		/// so that the port can be passed on.
		/// </summary>
		public readonly int Port = WolnyPort();
		/// <summary>
		/// A GUID-named maildir for each server keeps separate servers from reading each other's
		/// mail.
		/// </summary>
		public readonly string Maildir = Path.Combine(Path.GetTempPath(), "mailer-maildir-" + Guid.NewGuid().ToString("N"));
		private Process serwer;

		public SerwerSmtp()
		{
			serwer = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Port + " -c aiosmtpd.handlers.Mailbox " + Maildir) { UseShellExecute = false });
			// Up to 100 connection attempts are made 100 ms apart, about ten seconds in all; the
			// constructor returns at the first successful connect and retries only on
			// SocketException.
			for (int i = 0; i < 100; i++)
			{
				try { new TcpClient("127.0.0.1", Port).Close(); return; }
				catch (SocketException) { System.Threading.Thread.Sleep(100); }
			}
			throw new Exception("Serwer SMTP nie ruszył");
		}

		public static int WolnyPort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public string[] Wiadomosci()
		{
			string nowe = Path.Combine(Maildir, "new");
			// Until something is delivered there is no new folder, so an empty array means no
			// mail.
			return Directory.Exists(nowe) ? Directory.GetFiles(nowe).Select(File.ReadAllText).ToArray() : new string[0];
		}

		public void Dispose()
		{
			serwer.Kill();
		}
	}

	public class WysylkaTests : IClassFixture<SerwerSmtp>
	{
		private SerwerSmtp serwer;

		public WysylkaTests(SerwerSmtp serwer)
		{
			this.serwer = serwer;
		}

		static void Profil(int port)
		{
			Pomocnik.NowaBaza();
			CBase baza = CGlobal.Dane.cBase;
			baza.CreateProfile("Alfa", "", "Sklep Alfa", "127.0.0.1", "", "", "sklep@example.com", port.ToString(), 0, 0);
			baza.UpdateProfileItem(1, "mail_top", "Nowości tygodnia");
			baza.UpdateProfileItem(1, "mail_name", "Jan");
			baza.CreateGroup(1, "Klienci");
			baza.CreateGroup(1, "Inni");
			// Group 1 (Klienci) holds two addresses and group 2 one, so choosing Klienci expects
			// two messages, while choosing no group leads the tests to expect all three addresses.
			baza.CreateAdres("jan@example.com", "Jan", 1, 1);
			baza.CreateAdres("ewa@example.com", "Ewa", 1, 1);
			baza.CreateAdres("ola@example.com", "Ola", 1, 2);
			baza.Close();
		}

		/// <summary>Napisz Email from the toolbar: the template, a subject, the groups, then Wyślij.</summary>
		static string[] Wyslij(string grupa, string zalacznik)
		{
			string[] komunikaty = null;
			new Kroki()
				.Otworz("Alfa")
				.Gdy<CSite>(site => Pomocnik.Pasek(site, "toolBarNapiszEmail"))
				.Gdy<CSiteSelectTemplate>(d =>
				{
					ListBox lista = Pomocnik.Pole<ListBox>(d, "listBoxSzablony");
					lista.SelectedIndex = lista.FindStringExact("prosty");
					Pomocnik.Klik(d, "buttonOK");
				})
				.Gdy<CSiteComposer>(d =>
				{
					Pomocnik.Pole<TextBox>(d, "textBoxTemat").Text = "Oferta";
					CheckedListBox grupy = Pomocnik.Pole<CheckedListBox>(d, "checkedListBoxGrupy");
					if (grupa != null)
						grupy.SetItemChecked(grupy.FindStringExact(grupa), true);
					if (zalacznik != null)
						Pomocnik.Pole<ListBox>(d, "listBoxZalaczniki").Items.Add(zalacznik);
					// The message list is read right after the click, and the buttons are asserted
					// back to idle, so the test expects the send to be over when Klik returns.
					Pomocnik.Klik(d, "buttonWyslij");
					komunikaty = Pomocnik.Pole<ListBox>(d, "listBoxKomunikaty").Items.Cast<string>().ToArray();
					Assert.True(Pomocnik.Pole<Button>(d, "buttonWyslij").Enabled);
					Assert.False(Pomocnik.Pole<Button>(d, "buttonStop").Enabled);
					d.Close();
				})
				.Wyjscie().Uruchom(Program.Main);
			return komunikaty;
		}

		[Fact]
		public void Napisz_Email_sends_the_filled_template_with_attachment_and_inline_image_to_the_chosen_group()
		{
			Profil(serwer.Port);
			// The attachment lives in a sibling folder, so it is never counted among the maildir's
			// messages.
			string zalacznik = Path.Combine(serwer.Maildir + "-pliki", "cennik.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(zalacznik));
			File.WriteAllText(zalacznik, "Cena: 10 zł");

			string[] komunikaty = Wyslij("Klienci", zalacznik);

			Assert.Equal(CGlobal.Dane.cLanguage["SendingStatusAllSend"], komunikaty.Last());
			string[] poczta = serwer.Wiadomosci();
			Assert.Equal(2, poczta.Length);
			Assert.Equal(new[] { "ewa@example.com", "jan@example.com" },
				poczta.Select(m => m.Split('\n').First(l => l.StartsWith("X-RcptTo:")).Substring(9).Trim()).OrderBy(a => a));
			foreach (string m in poczta)
			{
				Assert.Contains("Subject: Oferta", m);
				Assert.Contains("cennik.txt", m);
				// Headers are lowercased because the case in which the mail library writes them is
				// not fixed.
				Assert.Contains("content-id: <logopng@mailer>", m.ToLowerInvariant());
				Assert.Contains("content-type: application/octet-stream; name=logo.png", m.ToLowerInvariant());
				string html = Tresc(m);
				Assert.Contains("Nowości tygodnia", html);
				Assert.Contains("<p>Jan ", html);
				Assert.Contains("src=\"cid:logopng@mailer\"", html);
				Assert.DoesNotContain("{TOP}", html);
			}
		}

		[Fact]
		public void Napisz_Email_to_an_unreachable_server_reports_each_address_and_not_all_sent()
		{
			// A port that was just freed, with no server behind it, makes every address fail.
			Profil(SerwerSmtp.WolnyPort());

			string[] komunikaty = Wyslij(null, null);

			CLanguage jezyk = CGlobal.Dane.cLanguage;
			foreach (string adres in new[] { "jan@example.com", "ewa@example.com", "ola@example.com" })
				Assert.Contains(string.Format(jezyk["SendingTabTasksSendingToError"], adres), komunikaty);
			// The closing message is expected with 0 sent out of 3.
			Assert.Equal(string.Format(jezyk["SendingStatusNotAllSend"], 0, 3), komunikaty.Last());
		}

		[Fact]
		public void A_queue_sends_again_when_started_again_after_a_stop_or_a_finished_run()
		{
			// its own server: the class's one holds what the other tests sent
			SerwerSmtp wlasny = new SerwerSmtp();
			Profil(wlasny.Port);
			CGlobal.Dane.cBase.Open();
			CGlobal.Dane.ProfileId = 1;
			CKolejka kolejka = new CKolejka("Oferta", "Treść", false, new ArrayList(), new ArrayList { 1 });
			List<string> komunikaty = new List<string>();
			// The handler stops the queue on the first notification if it is "VALUE". So the first
			// of the three Start calls is cut short, and the asserts expect two later complete
			// runs: 2 + 2 = 4 messages and two all-sent notices.
			kolejka.OnKolejkaChange += (postep, komunikat) =>
			{
				komunikaty.Add(komunikat);
				if (komunikat == "VALUE" && komunikaty.Count == 1)
					kolejka.Stop();
			};

			for (int i = 0; i < 3; i++)
				kolejka.Start(new CKolejkaInfo());

			wlasny.Dispose();
			Assert.Equal(4, wlasny.Wiadomosci().Length);
			Assert.Equal(2, komunikaty.Count(k => k == CGlobal.Dane.cLanguage["SendingStatusAllSend"]));
		}

		// the text/html part of a message, decoded
		static string Tresc(string wiadomosc)
		{
			// The first text/html header is found case-insensitively. Its headers end at the first
			// blank line, and its body ends before the next line that starts with "--", the MIME
			// boundary. The body is base64-decoded to UTF-8 when those headers mention base64.
			// Lines are split on "\n" only.
			int poczatek = wiadomosc.IndexOf("content-type: text/html", StringComparison.OrdinalIgnoreCase);
			Assert.True(poczatek >= 0);
			string czesc = wiadomosc.Substring(poczatek);
			int cialo = czesc.IndexOf("\n\n");
			string naglowki = czesc.Substring(0, cialo);
			string tekst = czesc.Substring(cialo + 2);
			tekst = tekst.Substring(0, tekst.IndexOf("\n--") < 0 ? tekst.Length : tekst.IndexOf("\n--"));
			if (naglowki.Contains("base64"))
				return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(tekst.Replace("\n", "").Trim()));
			return tekst;
		}
	}
}
