/*
 * Builds an HTML report from a template and either opens it in a browser or saves it to a file.
 * Both buttons call Raport. Raport loads the template into a CTemplate, adds the chosen month name
 * and the description as replacements, and returns the filled text. When the template is missing
 * it returns null instead. CTemplate applies its keyword/value pairs in the order they were added.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace Mailer
{
	/// <summary>
	/// Summary description for CSiteRaport.
	/// </summary>
	public class CSiteRaport : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button2;

		public CSiteRaport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// dwanaście nazw miesięcy (trzynasta pozycja kultury jest pusta), wybrany bieżący
			string[] miesiace = new System.Globalization.CultureInfo("pl-PL").DateTimeFormat.MonthNames;
			for(int i = 0; i < 12; i++)
			{
				comboBox1.Items.Add(miesiace[i]);
			}
			// Month is 1-based and the list is 0-based, so in March (3) index 2 is selected.
			comboBox1.SelectedIndex = DateTime.Now.Month - 1;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSiteRaport));
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Location = new System.Drawing.Point(24, 72);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(121, 21);
			this.comboBox1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Miesiąc";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(472, 328);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(136, 23);
			this.button1.TabIndex = 2;
			this.button1.Text = "Podgląd w przeglądarce";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 120);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Dodatkowy opis";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(24, 136);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(584, 104);
			this.textBox1.TabIndex = 4;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(328, 328);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(120, 24);
			this.button2.TabIndex = 5;
			this.button2.Text = "Zapisz raport";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// CSiteRaport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(634, 376);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "CSiteRaport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Raport";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Fills raport.html from the template folder under the startup path with the chosen month
		/// and the description. If that file is absent, only a message is shown and null returned.
		/// </summary>
		private string Raport()
		{
			// jeżeli istnieje plik w katalogu template o nazwie raport.html

			string template_raport = System.Windows.Forms.Application.StartupPath + "\\\\template\\\\raport.html";

			if(File.Exists(template_raport))
			{
				CTemplate cTemplate = new CTemplate(template_raport);
				

				// The displayed month name, not its index, fills {MIESIAC}.
				cTemplate.Add("{MIESIAC}",comboBox1.Text);
				cTemplate.Add("{CENTER}",textBox1.Text);

				return cTemplate.Get();
			}
			else
			{
				// Both click handlers check for this null and then do nothing more.
				MessageBox.Show("Brak szablonu do raportu.");
				return null;
			}
		}

		/// <summary>
		/// Opens the filled report in the browser.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			string raport = Raport();

			if(raport != null)
			{
				// utworzenie pliku tymczasowego
				string tempName = Path.GetTempFileName() + ".html";
				// The writer is closed before the stream, so the buffered report text reaches the
				// file before the file is opened.
				FileStream fs = new FileStream(tempName, FileMode.OpenOrCreate,FileAccess.Write);
				StreamWriter ws = new StreamWriter(fs);
				ws.Write(raport);
				ws.Close();
				fs.Close();

				Process iexplorer = new Process();
				// The .html path itself is started, so the program associated with that extension
				// shows the report.
				iexplorer.StartInfo.FileName = tempName;
				iexplorer.Start();
			}
		}

		// zapisanie wypełnionego raportu do wybranego pliku
		private void button2_Click(object sender, System.EventArgs e)
		{
			string raport = Raport();

			if(raport != null)
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = "Strona HTML (*.html)|*.html";
				dialog.FileName = "raport.html";
				if(dialog.ShowDialog() == DialogResult.OK)
				{
					File.WriteAllText(dialog.FileName, raport);
				}
			}
		}
	}

	/// <summary>
	/// Reads the whole file into Content, collects keyword/value pairs through Add, and applies
	/// them in Get.
	/// </summary>
	public class CTemplate
	{
		public string Content;

		/// <summary>
		/// Parallel lists: the keyword at index i is replaced by the code at the same index.
		/// </summary>
		ArrayList keywords;
		ArrayList codes;

		public CTemplate(string path)
		{
			keywords = new ArrayList();
			codes = new ArrayList();

			Content = GetTextFile(path);

			// wyczyszczenie wszystkich tablic
			keywords.Clear();
			codes.Clear();
		}

		public void Add(string keyword, string code)
		{
			keywords.Add(keyword);
			codes.Add(code);
		}

		// pobranie całego tekstu z pliku
		public string GetTextFile(string path)
		{
			// FileMode.Open throws when the file is absent, which is why the callers test
			// File.Exists first.
			FileStream fs = new FileStream(path, FileMode.Open);
			StreamReader sr = new StreamReader(fs);

			string outString;

			outString = sr.ReadToEnd();

			sr.Close();
			fs.Close();

			return outString;
		}

		// pobranie treści szablonu ze zmienionymi elementami
		public string Get()
		{
			for(int i = 0; i < keywords.Count; i++)
			{
				// Each keyword is a regex pattern and each value is a replacement pattern. A
				// braced name with no digits matches literally. Replacements run on the already
				// replaced text, so a value containing a later keyword has that keyword replaced
				// too.
				Content = System.Text.RegularExpressions.Regex.Replace (Content, (string)keywords[i], (string)codes[i]);
			}

			return Content;
		}
	}
}
