/*
 * Builds the main window, with a menu, the cSiteTop toolbar, a start-page label, an event log list
 * and a status bar. The constructor subscribes AddEventLog and SetStatusBar to the shared
 * CGlobal.Dane events, so other code can add log rows and set the status text without holding this
 * form. Dispose removes those two subscriptions. The start page is rebuilt whenever cSiteTop
 * raises StronaStartowa, and the menu items only forward to cSiteTop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Main window: the toolbar, the start page of the open profile, the event log and the status
	/// bar.
	/// </summary>
	public class CSite : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuNotatka;
		private System.Windows.Forms.ToolStripMenuItem menuRaport;
		private CSiteTop cSiteTop;
		private System.Windows.Forms.Label labelStronaStartowa;
		private System.Windows.Forms.ListView listViewLog;
		private System.Windows.Forms.ColumnHeader columnTyp;
		private System.Windows.Forms.ColumnHeader columnKomunikat;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;

		/// <summary>
		/// The message type cast to int indexes this array, so its order must follow the numeric
		/// values of CGlobal.TypKomunikatu; a value of 3 or more would throw
		/// IndexOutOfRangeException.
		/// </summary>
		private static string[] Typy = { "Informacja", "Błąd", "Ostrzeżenie" };

		public CSite()
		{
			InitializeComponent();
			CGlobal.Dane.CSiteAddEventLog += new CGlobal.DCSiteAddEventLog(AddEventLog);
			CGlobal.Dane.CSiteSetStatusBar += new CGlobal.DCSiteSetStatusBar(SetStatusBar);
			cSiteTop.StronaStartowa += new CSiteTop.DStronaStartowa(StronaStartowa);
			// Called once here so the label is filled before cSiteTop raises any event.
			StronaStartowa();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate still removes the handler, because delegate equality compares
				// target and method; without this, CGlobal.Dane would keep calling into the
				// disposed form.
				CGlobal.Dane.CSiteAddEventLog -= new CGlobal.DCSiteAddEventLog(AddEventLog);
				CGlobal.Dane.CSiteSetStatusBar -= new CGlobal.DCSiteSetStatusBar(SetStatusBar);
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuNotatka = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRaport = new System.Windows.Forms.ToolStripMenuItem();
			this.cSiteTop = new CSiteTop();
			this.labelStronaStartowa = new System.Windows.Forms.Label();
			this.listViewLog = new System.Windows.Forms.ListView();
			this.columnTyp = new System.Windows.Forms.ColumnHeader();
			this.columnKomunikat = new System.Windows.Forms.ColumnHeader();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNotatka,
            this.menuRaport});
			this.menuStrip1.Name = "menuStrip1";
			// 
			// menuNotatka
			// 
			this.menuNotatka.Name = "menuNotatka";
			this.menuNotatka.Text = "Notatka";
			this.menuNotatka.Click += new System.EventHandler(this.menuNotatka_Click);
			// 
			// menuRaport
			// 
			this.menuRaport.Name = "menuRaport";
			this.menuRaport.Text = "Raport";
			this.menuRaport.Click += new System.EventHandler(this.menuRaport_Click);
			// 
			// cSiteTop
			// 
			this.cSiteTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.cSiteTop.Name = "cSiteTop";
			// 
			// labelStronaStartowa
			// 
			this.labelStronaStartowa.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelStronaStartowa.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.labelStronaStartowa.Name = "labelStronaStartowa";
			this.labelStronaStartowa.Padding = new System.Windows.Forms.Padding(16);
			// 
			// listViewLog
			// 
			this.listViewLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnTyp,
            this.columnKomunikat});
			this.listViewLog.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.listViewLog.Name = "listViewLog";
			this.listViewLog.Size = new System.Drawing.Size(683, 160);
			this.listViewLog.View = System.Windows.Forms.View.Details;
			this.columnTyp.Text = "Typ";
			this.columnTyp.Width = 90;
			this.columnKomunikat.Text = "Komunikat";
			this.columnKomunikat.Width = 570;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
			this.statusStrip1.Name = "statusStrip1";
			this.statusLabel.Name = "statusLabel";
			// 
			// CSite
			// 
			this.ClientSize = new System.Drawing.Size(683, 500);
			this.Controls.Add(this.labelStronaStartowa);
			this.Controls.Add(this.listViewLog);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.cSiteTop);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "CSite";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mailer";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void AddEventLog(string Text, CGlobal.TypKomunikatu typ_komunikatu)
		{
			// The type text becomes the first column (Typ) and the subitem fills Komunikat;
			// EnsureVisible scrolls the list to the newest row.
			ListViewItem item = listViewLog.Items.Add(Typy[(int)typ_komunikatu]);
			item.SubItems.Add(Text);
			item.EnsureVisible();
		}

		private void SetStatusBar(string Text)
		{
			statusLabel.Text = Text;
		}

		// strona startowa otwartego profilu
		private void StronaStartowa()
		{
			// ProfileId 0 is the no-profile state, so no database call is made.
			if (CGlobal.Dane.ProfileId == 0)
			{
				labelStronaStartowa.Text = "Brak otwartego profilu. Utwórz nowy (Nowy) lub otwórz istniejący (Otwórz).";
				return;
			}
			int ilosc = CGlobal.Dane.cBase.IloscAdresowWGrupie(0);
			labelStronaStartowa.Text = "Profil: " + CGlobal.Dane.cBase.GetProfileNazwa(CGlobal.Dane.ProfileId)
				+ "\n\n" + ilosc + " " + CGlobal.Dane.Odmien("adres", ilosc);
			// The status bar gets only the profile name, while the label also shows the address
			// count.
			CGlobal.Dane.SetStatusBar("Profil: " + CGlobal.Dane.cBase.GetProfileNazwa(CGlobal.Dane.ProfileId));
		}

		private void menuNotatka_Click(object sender, System.EventArgs e)
		{
			cSiteTop.Notatka();
		}

		private void menuRaport_Click(object sender, System.EventArgs e)
		{
			cSiteTop.Raport();
		}
	}
}
