using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Mailer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mailer.Tests
{
	/// <summary>
	/// Shared set-up: a fresh baza.mdb from the schema beside the program, the language file, and
	/// an opener in PATH that records what the program hands to the desktop.
	/// </summary>
	public static class Pomocnik
	{
		public static readonly string Katalog = Path.Combine(Path.GetTempPath(), "mailer-otwarte-" + Guid.NewGuid().ToString("N"));

		static Pomocnik()
		{
			Directory.CreateDirectory(Katalog);
			string opener = Path.Combine(Katalog, "xdg-open");
			File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > \"" + Katalog + "/lista.tmp\"; mv \"" + Katalog + "/lista.tmp\" \"" + Katalog + "/lista\"\n");
			System.Diagnostics.Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
			Environment.SetEnvironmentVariable("PATH", Katalog + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		public static string Baza
		{
			get { return Path.Combine(Application.StartupPath, "baza.mdb"); }
		}

		/// <summary>A new database from src/baza.sql, opened as Program.Main opens it.</summary>
		public static void NowaBaza()
		{
			if (CGlobal.Dane.cBase != null)
				CGlobal.Dane.cBase.Close();
			File.Delete(Baza);
			using (SqliteConnection c = new SqliteConnection("Data Source=" + Baza))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(Application.StartupPath, "baza.sql")), c))
					cmd.ExecuteNonQuery();
			}
			CGlobal.Dane.cLanguage = new CLanguage();
			CGlobal.Dane.cLanguage.Get("pl");
			CGlobal.Dane.cBase = new CBase();
			Assert.True(CGlobal.Dane.cBase.Open());
			CGlobal.Dane.ProfileId = 0;
		}

		/// <summary>Runs the call and gives what it handed to the desktop's handler.</summary>
		public static string Otwarte(Action wywolanie)
		{
			string lista = Path.Combine(Katalog, "lista");
			File.Delete(lista);
			wywolanie();
			for (int i = 0; i < 50 && !File.Exists(lista); i++)
				System.Threading.Thread.Sleep(100);
			return File.Exists(lista) ? File.ReadAllText(lista).Trim() : null;
		}

		public static T Pole<T>(Control okno, string nazwa) where T : Control
		{
			return (T)okno.Controls.Find(nazwa, true)[0];
		}

		public static object Prywatne(object obiekt, string nazwa)
		{
			return obiekt.GetType().GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obiekt);
		}

		/// <summary>A toolbar button of the main window.</summary>
		public static void Pasek(CSite site, string przycisk)
		{
			Pole<ToolStrip>(Pole<CSiteTop>(site, "cSiteTop"), "toolStrip1").Items[przycisk].PerformClick();
		}

		public static void Menu(CSite site, string pozycja)
		{
			Pole<MenuStrip>(site, "menuStrip1").Items[pozycja].PerformClick();
		}

		public static string StronaStartowa(CSite site)
		{
			return Pole<Label>(site, "labelStronaStartowa").Text;
		}

		/// <summary>Otworz from the toolbar, choosing the profile of that name.</summary>
		public static Kroki Otworz(this Kroki kroki, string nazwa)
		{
			return kroki.Gdy<CSite>(site => Pasek(site, "toolBarOtworz")).Gdy<CSiteWybierzProjekt>(d =>
			{
				ListBox lista = Pole<ListBox>(d, "listBoxProfile");
				lista.SelectedIndex = lista.FindStringExact(nazwa);
				Klik(d, "buttonOK");
			});
		}

		public static Kroki Wyjscie(this Kroki kroki)
		{
			return kroki.Gdy<CSite>(site => Pasek(site, "toolBarWyjscie"));
		}

		public static void Klik(Control okno, string przycisk)
		{
			Pole<Button>(okno, przycisk).PerformClick();
		}
	}

	/// <summary>
	/// Steps run on the windows that a blocking call opens: each waits until the top open window
	/// is of its type, as a user waits for the dialog. An exception or a step not reached within
	/// the time closes every window and is thrown after the call returns.
	/// </summary>
	public class Kroki
	{
		private Queue<KeyValuePair<Type, Action<Form>>> kroki = new Queue<KeyValuePair<Type, Action<Form>>>();
		public List<string> Komunikaty = new List<string>();

		public Kroki Gdy<T>(Action<T> krok) where T : Form
		{
			kroki.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => krok((T)f)));
			return this;
		}

		/// <summary>A message box: its text is kept in Komunikaty and it is closed.</summary>
		public Kroki Komunikat()
		{
			kroki.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic), f =>
			{
				Komunikaty.Add((string)Pomocnik.Prywatne(f, "msgbox_text"));
				f.Close();
			}));
			return this;
		}

		/// <summary>A file dialog: the path is written as its file name and its Open/Save button pressed.</summary>
		public Kroki Plik(string sciezka)
		{
			kroki.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic), f =>
			{
				object dialog = Pomocnik.Prywatne(f, "owner");
				BindingFlags pole = BindingFlags.NonPublic | BindingFlags.Instance;
				((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", pole).GetValue(dialog)).Text = sciezka;
				((Button)typeof(FileDialog).GetField("openSaveButton", pole).GetValue(dialog)).PerformClick();
			}));
			return this;
		}

		private Exception blad;
		private DateTime koniec;
		private List<Timer> zegary = new List<Timer>();

		// Mono does not tick a timer again while its handler runs, so each step that may open a
		// modal window hands the following steps to a new timer first.
		private void Zegar()
		{
			Timer timer = new Timer();
			zegary.Add(timer);
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// after a failure the windows are closed one a tick, the top one first: a window
				// closed under a modal one keeps its message loop running
				if (blad != null && Application.OpenForms.Count > 0)
					Application.OpenForms[Application.OpenForms.Count - 1].Close();
				if (kroki.Count == 0)
					return;
				Form okno = null;
				for (int i = Application.OpenForms.Count - 1; i >= 0 && okno == null; i--)
					if (Application.OpenForms[i].Visible)
						okno = Application.OpenForms[i];
				try
				{
					if (DateTime.Now > koniec)
						throw new TimeoutException("Nie pojawiło się okno " + kroki.Peek().Key.Name);
					if (okno == null || okno.GetType() != kroki.Peek().Key)
						return;
					timer.Stop();
					Action<Form> krok = kroki.Dequeue().Value;
					Zegar();
					krok(okno);
				}
				catch (Exception e)
				{
					blad = e;
					kroki.Clear();
				}
			};
			timer.Start();
		}

		public void Uruchom(Action wywolanie)
		{
			koniec = DateTime.Now.AddSeconds(60);
			Zegar();
			try
			{
				wywolanie();
			}
			finally
			{
				foreach (Timer timer in zegary)
					timer.Dispose();
			}
			if (blad != null)
				throw new Exception("Krok nie powiódł się", blad);
			Assert.Empty(kroki);
		}
	}
}
