using System;
using System.Windows.Forms;

namespace Mailer
{
	public class Program
	{
		/// <summary>
		/// Loads lang\pl.xml, opens baza.mdb beside the program and runs the main window; without
		/// the database the program ends after CBase.Open's message.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			// UrlHelp and the other files beside the program are named relative to its folder
			System.IO.Directory.SetCurrentDirectory(Application.StartupPath);
			CGlobal.Dane.cLanguage = new CLanguage();
			CGlobal.Dane.cLanguage.Get("pl");
			CGlobal.Dane.cBase = new CBase();
			if (!CGlobal.Dane.cBase.Open())
				return;

			CGlobal.Dane.cSite = new CSite();
			Application.Run(CGlobal.Dane.cSite);
		}
	}
}
