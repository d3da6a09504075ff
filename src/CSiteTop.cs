/*
 * Provides the main toolbar as a user control whose buttons each call a public action method. The
 * actions open modal dialogs and work on the shared CGlobal.Dane state: the current ProfileId, the
 * cBase data store and the cLanguage text table. Nowy and Otworz change ProfileId and then raise
 * StronaStartowa so the host can rebuild its start page. NowaWiadomoscZSzablonu fills a chosen
 * mail template with the current profile's values through CTemplate and hands the result to the
 * composer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using System.IO;

namespace Mailer
{
	/// <summary>
	/// Summary description for CSiteTop.
	/// </summary>
	public class CSiteTop : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolBarNowy;
		private System.Windows.Forms.ToolStripButton toolBarOtworz;
		private System.Windows.Forms.ToolStripButton toolBarEmail;
		private System.Windows.Forms.ToolStripButton toolBarOpcje;
		private System.Windows.Forms.ToolStripButton toolBarNapiszEmail;
		private System.Windows.Forms.ToolStripButton toolBarPomoc;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolBarWyjscie;
		private System.Windows.Forms.ImageList imageList1;

		public delegate void DStronaStartowa();

		/// <summary>
		/// Nowy and Otworz invoke this directly, without a null check, so a handler must be
		/// subscribed before either of them succeeds.
		/// </summary>
		public event DStronaStartowa StronaStartowa;
		public CSiteTop()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent because it overwrites the Text of buttons created
			// there.
			WczytajUstawieniaJezykowe();
		}

		public void WczytajUstawieniaJezykowe()
		{
			// With no language table loaded, the Polish designer captions stay as they are.
			if(CGlobal.Dane.cLanguage == null)
				return ;

			toolBarNowy.Text			= CGlobal.Dane.cLanguage["ToolBarNew"];	
			toolBarNapiszEmail.Text		= CGlobal.Dane.cLanguage["ToolBarWriteEmail"];
			toolBarEmail.Text			= CGlobal.Dane.cLanguage["ToolBarEmails"];
			toolBarOtworz.Text			= CGlobal.Dane.cLanguage["ToolBarOtworz"];
			toolBarWyjscie.Text			= CGlobal.Dane.cLanguage["ToolBarExit"];
			toolBarPomoc.Text			= CGlobal.Dane.cLanguage["ToolBarHelp"];
			toolBarOpcje.Text			= CGlobal.Dane.cLanguage["ToolBarOptions"];
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSiteTop));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolBarNapiszEmail = new System.Windows.Forms.ToolStripButton();
			this.toolBarNowy = new System.Windows.Forms.ToolStripButton();
			this.toolBarOtworz = new System.Windows.Forms.ToolStripButton();
			this.toolBarEmail = new System.Windows.Forms.ToolStripButton();
			this.toolBarOpcje = new System.Windows.Forms.ToolStripButton();
			this.toolBarPomoc = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolBarWyjscie = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "3.png");
			this.imageList1.Images.SetKeyName(1, "2.png");
			this.imageList1.Images.SetKeyName(2, "9.png");
			this.imageList1.Images.SetKeyName(3, "8.png");
			this.imageList1.Images.SetKeyName(4, "7.png");
			this.imageList1.Images.SetKeyName(5, "6.png");
			this.imageList1.Images.SetKeyName(6, "5.png");
			this.imageList1.Images.SetKeyName(7, "4.png");
			this.imageList1.Images.SetKeyName(8, "1.png");
			// 
			// toolStrip1
			// 
			this.toolStrip1.AutoSize = false;
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(42, 42);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBarNapiszEmail,
            this.toolBarNowy,
            this.toolBarOtworz,
            this.toolBarEmail,
            this.toolBarOpcje,
            this.toolBarPomoc,
            this.toolStripSeparator1,
            this.toolBarWyjscie});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(683, 84);
			this.toolStrip1.TabIndex = 12;
			// 
			// toolBarNapiszEmail
			// 
			this.toolBarNapiszEmail.AutoSize = false;
			this.toolBarNapiszEmail.Image = ((System.Drawing.Image)(resources.GetObject("toolBarNapiszEmail.Image")));
			this.toolBarNapiszEmail.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolBarNapiszEmail.Name = "toolBarNapiszEmail";
			this.toolBarNapiszEmail.Size = new System.Drawing.Size(64, 64);
			this.toolBarNapiszEmail.Text = "Napisz Email";
			this.toolBarNapiszEmail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolBarNapiszEmail.Click += new System.EventHandler(this.toolBarNapiszEmail_Click);
			// 
			// toolBarNowy
			// 
			this.toolBarNowy.AutoSize = false;
			this.toolBarNowy.Image = ((System.Drawing.Image)(resources.GetObject("toolBarNowy.Image")));
			this.toolBarNowy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolBarNowy.Name = "toolBarNowy";
			this.toolBarNowy.Size = new System.Drawing.Size(70, 64);
			this.toolBarNowy.Text = "Nowy";
			this.toolBarNowy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolBarNowy.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
			this.toolBarNowy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolBarNowy.Click += new System.EventHandler(this.toolBarNowy_Click);
			// 
			// toolBarOtworz
			// 
			this.toolBarOtworz.AutoSize = false;
			this.toolBarOtworz.Image = ((System.Drawing.Image)(resources.GetObject("toolBarOtworz.Image")));
			this.toolBarOtworz.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolBarOtworz.Name = "toolBarOtworz";
			this.toolBarOtworz.Size = new System.Drawing.Size(64, 64);
			this.toolBarOtworz.Text = "Otwórz";
			this.toolBarOtworz.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolBarOtworz.Click += new System.EventHandler(this.toolBarOtworz_Click);
			// 
			// toolBarEmail
			// 
			this.toolBarEmail.AutoSize = false;
			this.toolBarEmail.Image = ((System.Drawing.Image)(resources.GetObject("toolBarEmail.Image")));
			this.toolBarEmail.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolBarEmail.Name = "toolBarEmail";
			this.toolBarEmail.Size = new System.Drawing.Size(64, 64);
			this.toolBarEmail.Text = "Email";
			this.toolBarEmail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolBarEmail.Click += new System.EventHandler(this.toolBarEmail_Click);
			// 
			// toolBarOpcje
			// 
			this.toolBarOpcje.AutoSize = false;
			this.toolBarOpcje.Image = ((System.Drawing.Image)(resources.GetObject("toolBarOpcje.Image")));
			this.toolBarOpcje.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolBarOpcje.Name = "toolBarOpcje";
			this.toolBarOpcje.Size = new System.Drawing.Size(64, 64);
			this.toolBarOpcje.Text = "Opcje";
			this.toolBarOpcje.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolBarOpcje.Click += new System.EventHandler(this.toolBarOpcje_Click);
			// 
			// toolBarPomoc
			// 
			this.toolBarPomoc.AutoSize = false;
			this.toolBarPomoc.Image = ((System.Drawing.Image)(resources.GetObject("toolBarPomoc.Image")));
			this.toolBarPomoc.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolBarPomoc.Name = "toolBarPomoc";
			this.toolBarPomoc.Size = new System.Drawing.Size(64, 64);
			this.toolBarPomoc.Text = "Pomoc";
			this.toolBarPomoc.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolBarPomoc.Click += new System.EventHandler(this.toolBarPomoc_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 84);
			// 
			// toolBarWyjscie
			// 
			this.toolBarWyjscie.AutoSize = false;
			this.toolBarWyjscie.Image = ((System.Drawing.Image)(resources.GetObject("toolBarWyjscie.Image")));
			this.toolBarWyjscie.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolBarWyjscie.Name = "toolBarWyjscie";
			this.toolBarWyjscie.Size = new System.Drawing.Size(64, 64);
			this.toolBarWyjscie.Text = "Wyjście";
			this.toolBarWyjscie.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolBarWyjscie.Click += new System.EventHandler(this.toolBarWyjscie_Click);
			// 
			// CSiteTop
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.toolStrip1);
			this.Name = "CSiteTop";
			this.Size = new System.Drawing.Size(683, 84);
			this.Load += new System.EventHandler(this.CSiteTop_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private void btnSzukaj_Click(object sender, System.EventArgs e)
		{
		}

		private void CSiteTop_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Loads the current profile's note, shows it for editing, and writes it back only when the
		/// dialog ends with OK.
		/// </summary>
		public void Notatka()
		{
			CSiteNotatka cnotatka = new CSiteNotatka();

			// odczytaj z bazy danych
			cnotatka.NotatkaText = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId,"notatka");
			cnotatka.ChangeText(cnotatka.NotatkaText);

			if(cnotatka.ShowDialog() == DialogResult.OK)
			{
				CGlobal.Dane.cBase.UpdateProfileItem(CGlobal.Dane.ProfileId,"notatka", cnotatka.NotatkaText);
			}
		}

		// nowy

		public void Nowy()
		{
			CSiteNowyProjekt Form = new CSiteNowyProjekt(false);
			if(Form.ShowDialog()==DialogResult.OK)
			{
				// On OK the current profile becomes whatever id GetLastProfileId returns, and only
				// then is the start page event raised.
				CGlobal.Dane.ProfileId = CGlobal.Dane.cBase.GetLastProfileId();
				StronaStartowa();
			}
		}

		// otworz

		public void Otworz()
		{
			CSiteWybierzProjekt Form = new CSiteWybierzProjekt();
			if(Form.ShowDialog()==DialogResult.OK)
			{
				// The chosen profile's id comes from the dialog itself, not from the data store.
				CGlobal.Dane.ProfileId = Form.ProfileId;
				StronaStartowa();
			}

		}

		// raport

		public void Raport()
		{
			CSiteRaport raport = new CSiteRaport();

			raport.ShowDialog();
		}

		// pomoc

		public void Pomoc()
		{
			Process iexplorer = new Process();
			// The help address comes from the language table and is started as a process, so the
			// shell opens it.
			iexplorer.StartInfo.FileName = CGlobal.Dane.cLanguage["UrlHelp"];
			iexplorer.Start();
		}

		// wyjscie

		public void Wyjscie()
		{
			// Closes the data store first, then the main window held in CGlobal.Dane.cSite, with
			// no confirmation.
			CGlobal.Dane.cBase.Close();
			CGlobal.Dane.cSite.Close();
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
		}

		public void Opcje()
		{
			// Opens the same dialog as Nowy but with true, and ignores the result, so ProfileId is
			// not changed and no event is raised.
			CSiteNowyProjekt Form = new CSiteNowyProjekt(true);
			Form.ShowDialog();
		}

		public void Emaile()
		{
			CSiteDodajEmaile Form = new CSiteDodajEmaile();
			Form.ShowDialog();
		}

		// nowa wiadomość

		public void NowaWiadomoscZSzablonu()
		{
			CSiteSelectTemplate Selector = new CSiteSelectTemplate();

			if(Selector.ShowDialog()==DialogResult.OK)
			{
				// If the selected file no longer exists, nothing happens and no message is shown.
				if(File.Exists(Selector.SelectedItem))
				{
					CTemplate cTemplate = new CTemplate(Selector.SelectedItem);

					FileInfo fi = new FileInfo(Selector.SelectedItem);

					// Trace for a template in C:\t\mail: the backslashes are doubled and two are
					// appended, giving C:\\t\\mail\\. The later replacement of each double
					// backslash by a slash then turns this into C:/t/mail/.
					cTemplate.Add("{DIR}",fi.Directory.FullName.Replace("\\","\\\\") +"\\\\");
					// Every value below is read for the current ProfileId. The closing brace keeps
					// {URL} from matching {URL_NAME}, so their order does not matter.
					cTemplate.Add("{PROFILE}", CGlobal.Dane.cBase.GetProfileNazwa(CGlobal.Dane.ProfileId));
					cTemplate.Add("{TOP}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_top"));
					cTemplate.Add("{BOTTOM}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_bottom"));
					cTemplate.Add("{INFORMATION}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_information"));
					cTemplate.Add("{LOGO}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_logo"));
					cTemplate.Add("{NAME}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_name"));
					cTemplate.Add("{COMPANY_NAME}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_company_name"));
					cTemplate.Add("{URL}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_url"));
					cTemplate.Add("{ADRESS_1}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_adress_1"));
					cTemplate.Add("{ADRESS_2}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_adress_2"));
					cTemplate.Add("{ADRESS_3}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_adress_3"));
					cTemplate.Add("{URL_NAME}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_url_name"));
					cTemplate.Add("{SURNAME}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_surname"));
					cTemplate.Add("{EMAIL}", CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId, "mail_email"));

					// pomieniamy ścierzkę dostępu by możlwie był podgląd menu w html

					string templateMessage = cTemplate.Get();

					// This runs on the whole filled message, so any double backslash coming from
					// profile values becomes a slash as well.
					templateMessage = templateMessage.Replace(@"\\","/");



					CSiteComposer sc = new CSiteComposer();
					// Content must be set before WczytajContent is called. The composer is
					// disposed once its modal dialog closes.
					sc.Content = templateMessage;
					sc.WczytajContent();
					sc.ShowDialog();
					sc.Dispose();
				}
			}
		}

		public void Composer()
		{
			// Kept as a separate entry point; both the toolbar button and other callers reach the
			// template flow through it.
			NowaWiadomoscZSzablonu();
		}

		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		private void toolStripButton1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void toolStrip1_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
		
		}

		/// <summary>
		/// Does the same as toolBarNowy_Click; the numbered handlers below likewise mirror the
		/// toolBar handlers.
		/// </summary>
		private void toolStripButton1_Click_1(object sender, System.EventArgs e)
		{
			Nowy();
		}

		private void toolStripButton2_Click(object sender, System.EventArgs e)
		{
			Otworz();
		}

		private void toolStripButton3_Click(object sender, System.EventArgs e)
		{
			Emaile();
		}

		private void toolStripButton4_Click(object sender, System.EventArgs e)
		{
			Opcje();
		}

		private void toolStripButton5_Click(object sender, System.EventArgs e)
		{
			Composer();
		}

		private void toolStripButton6_Click(object sender, System.EventArgs e)
		{
			Pomoc();
		}

		private void toolStripButton7_Click(object sender, System.EventArgs e)
		{
			Wyjscie();
		}

		private void toolBarNowy_Click(object sender, System.EventArgs e)
		{
			Nowy();
		}

		private void toolBarOtworz_Click(object sender, System.EventArgs e)
		{
			Otworz();
		}

		private void toolBarEmail_Click(object sender, System.EventArgs e)
		{
			Emaile();
		}

		private void toolBarOpcje_Click(object sender, System.EventArgs e)
		{
			Opcje();
		}

		private void toolBarNapiszEmail_Click(object sender, System.EventArgs e)
		{
			Composer();
		}

		private void toolBarPomoc_Click(object sender, System.EventArgs e)
		{
			Pomoc();
		}

		private void toolBarWyjscie_Click(object sender, System.EventArgs e)
		{
			Wyjscie();
		}
	}
}
