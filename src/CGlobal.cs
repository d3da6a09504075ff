/*
 * Holds application-wide state and helpers for a Windows Forms mailer. These are a shared static
 * instance, reading and writing string values under HKEY_CURRENT_USER, reading a whole text file,
 * modal message boxes, and forwarding log lines and status text as events to any subscriber. The
 * message boxes and the Odmien family take localized text from the cLanguage of the shared Dane
 * instance, so that field must be set before they run. The Odmien methods build a word form by
 * appending a localized ending chosen from the count's last digits.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace Mailer
{
    public class CGlobal
    {
        public CBase cBase;
        public int ProfileId;
        public bool DemoMode;
        /// <summary>
        /// The shared instance, created when the class is first used. ErrorMessage,
        /// InformationMessage and the Odmien methods index Dane.cLanguage rather than this
        /// instance's field, so if Dane.cLanguage is null they throw NullReferenceException.
        /// </summary>
        public static CGlobal Dane = new CGlobal();
        /// <summary>
        /// The log event carries the text plus its message kind. AddEventLog raises it, so a log
        /// view only sees entries once it has subscribed.
        /// </summary>
        public delegate void DCSiteAddEventLog(string Text, TypKomunikatu typ_komunikatu);
        public event DCSiteAddEventLog CSiteAddEventLog;
        /// <summary>
        /// Raised by SetStatusBar with the bare text.
        /// </summary>
        public delegate void DCSiteSetStatusBar(string Text);
        public event DCSiteSetStatusBar CSiteSetStatusBar;
        public bool DebugMode;
        /// <summary>
        /// Indexed by a key string to get display text, such as message-box titles and number
        /// endings.
        /// </summary>
        public CLanguage cLanguage;
        public System.Windows.Forms.Form cSite;

        public CGlobal()
        {
            DemoMode = false;
            DebugMode = false;
        }

        #region Funkcje ogólne

        /// <summary>
        /// Reads Name from HKEY_CURRENT_USER\Path. A missing subkey is created empty and "" is
        /// returned. A missing value also yields "" through the GetValue default, and any exception
        /// becomes "", so callers cannot tell absence from failure.
        /// </summary>
        public string GetFromRegistry(string Path, string Name)
        {
            try
            {
                string result = "";
                RegistryKey Key = Registry.CurrentUser;

                if (Key.OpenSubKey(Path, false) == null) //Tworzy podkatalog jeżeli ich nie ma
                {
                    Key.CreateSubKey(Path);
                }
                else
                {
                    Key = Key.OpenSubKey(Path, false);
                    // ToString turns any stored registry type into text, so a DWORD value comes
                    // back as its decimal digits.
                    result = Key.GetValue(Name, "").ToString();
                }
                if (Key != null)
                    Key.Close();

                return result;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Handlers for input queued in the meantime run inside this call, so the calling code can
        /// be re-entered before it returns.
        /// </summary>
        public void DoEvents()
        {
            Application.DoEvents(); // idź na chwile żeby coś zrobił windows (przerysowanie)
        }

        /// <summary>
        /// FileMode.Open throws if the file does not exist, and nothing here catches it, so I/O
        /// errors reach the caller. StreamReader honours a byte-order mark and otherwise decodes as
        /// UTF-8.
        /// </summary>
        public string GetTextFile(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            string result = sr.ReadToEnd();
            sr.Close();
            fs.Close();
            return result;
        }

        /// <summary>
        /// Stores Value as a string value, creating HKEY_CURRENT_USER\Path first when it is
        /// missing. Both branches open the key writable before SetValue. Every exception is
        /// swallowed, so a failed write gives the caller no sign.
        /// </summary>
        public void SetRegistryKey(string Path, string Name, string Value)
        {
            RegistryKey Key = Registry.CurrentUser;
            try
            {
                if (Key.OpenSubKey(Path, true) == null) //Tworzy podkatalog jeżeli ich nie ma
                {
                    Key.CreateSubKey(Path);
                    Key = Key.OpenSubKey(Path, true);
                    Key.SetValue(Name, Value);
                }
                else
                {
                    Key = Key.OpenSubKey(Path, true);
                    Key.SetValue(Name, Value);
                }
                if (Key != null)
                    Key.Close();
            }
            catch
            {
            }
        }
            

        /// <summary>
        /// Logs as Error before showing the box, so the entry exists even while the modal dialog
        /// blocks.
        /// </summary>
        public void ErrorMessage(string message)
        {
            AddEventLog(message, TypKomunikatu.Error);
            System.Windows.Forms.MessageBox.Show(
            message,
            Dane.cLanguage["CGlobalError"],
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Asterisk,
            System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Returns true only for Yes; any other dialog result counts as No.
        /// </summary>
        public bool QuestionMessage(string message, string tytul)
        {
            DialogResult dialog = System.Windows.Forms.MessageBox.Show(message, tytul, MessageBoxButtons.YesNo);
            if (dialog == System.Windows.Forms.DialogResult.Yes)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Behaves like the two-argument overload but with a fixed title.
        /// </summary>
        public bool QuestionMessage(String message)
        {
            DialogResult dialog = System.Windows.Forms.MessageBox.Show(message, "Octopus Mass Mailer", MessageBoxButtons.YesNo);
            if (dialog == System.Windows.Forms.DialogResult.Yes)
                return true;
            else
                return false;
        }

        public void SetStatusBar(string Text)
        {
            // With no subscriber the text is dropped without error.
            if (CSiteSetStatusBar != null)
                CSiteSetStatusBar(Text);
        }

        public enum TypKomunikatu {Information, Error, Warning}

        /// <summary>
        /// Raises the log event only when something subscribes; otherwise the text is lost. The
        /// one-argument overload below always tags entries as Information.
        /// </summary>
        public void AddEventLog(string Text, TypKomunikatu typ_komunikatu)
        {
            if (CSiteAddEventLog != null)
                CSiteAddEventLog(Text, typ_komunikatu);
        }

        public void AddEventLog(string Text)
        {
            if (CSiteAddEventLog != null)
                CSiteAddEventLog(Text, TypKomunikatu.Information);
        }

        /// <summary>
        /// Appends a localized ending chosen by the last decimal digit. Exactly 1 is tested first,
        /// so 1 → CGlobalNumber1 but 21 → CGlobalNumber10. Other examples: 30 → CGlobalNumber00, 22
        /// → CGlobalNumber24, 25 and 12–14 → CGlobalNumber6. Every digit 0–9 falls into a branch,
        /// so an ending key is always looked up.
        /// </summary>
        public string Odmien(string Nazwa, int liczba)
        {
            string s = liczba.ToString();
            // The digit is the last character, so a minus sign is ignored: -3 gives digit 3.
            int OstatniaCyfra= System.Convert.ToInt16(s[s.Length-1].ToString());
            string koncowka="";

            if (liczba == 1)
                koncowka = Dane.cLanguage["CGlobalNumber1"];
 
            else if (OstatniaCyfra == 0)
                koncowka = Dane.cLanguage["CGlobalNumber00"];

            else if (OstatniaCyfra ==1)
                koncowka = Dane.cLanguage["CGlobalNumber10"];
         
            else if (OstatniaCyfra > 1 && OstatniaCyfra<5 && !(s.Length > 1 && s[s.Length-2] == '1'))
                koncowka = Dane.cLanguage["CGlobalNumber24"];

            else
                koncowka = Dane.cLanguage["CGlobalNumber6"];
            
            // No separator is added: the result is Nazwa followed directly by the chosen ending
            // text.
            return Nazwa + koncowka;
        }

        /// <summary>
        /// Applies the same digit rules as Odmien with CGlobalAdjective keys: 1 →
        /// CGlobalAdjective1, 21 → CGlobalAdjective10, 14 → CGlobalAdjective6, 40 →
        /// CGlobalAdjective00.
        /// </summary>
        public string OdmienPrzymiotnik(string Nazwa, int liczba)
        {
            string s = liczba.ToString();
            // As in Odmien, only the last character is read, so a minus sign does not affect the
            // choice.
            int OstatniaCyfra= System.Convert.ToInt16(s[s.Length-1].ToString());
            string koncowka="";

            if (liczba == 1)
                koncowka = Dane.cLanguage["CGlobalAdjective1"];
 
            else if (OstatniaCyfra == 0)
                koncowka = Dane.cLanguage["CGlobalAdjective00"];

            else if (OstatniaCyfra ==1)
                koncowka = Dane.cLanguage["CGlobalAdjective10"];
         
            else if (OstatniaCyfra > 1 && OstatniaCyfra<5 && !(s.Length > 1 && s[s.Length-2] == '1'))
                koncowka = Dane.cLanguage["CGlobalAdjective24"];

            else
                koncowka = Dane.cLanguage["CGlobalAdjective6"];
            
            return Nazwa + koncowka;
        }

        /// <summary>
        /// Applies the same rules with CGlobalVerb keys. 23 gives CGlobalVerb24, while 113 has '1'
        /// before its last digit 3 and so gives CGlobalVerb6.
        /// </summary>
        public string OdmienCzasownik(string Nazwa, int liczba)
        {
            string s = liczba.ToString();
            int OstatniaCyfra= System.Convert.ToInt16(s[s.Length-1].ToString());
            string koncowka="";

            if (liczba == 1)
                koncowka = Dane.cLanguage["CGlobalVerb1"];
 
            else if (OstatniaCyfra == 0)
                koncowka = Dane.cLanguage["CGlobalVerb00"];

            else if (OstatniaCyfra ==1)
                koncowka = Dane.cLanguage["CGlobalVerb10"];
         
            else if (OstatniaCyfra > 1 && OstatniaCyfra<5 && !(s.Length > 1 && s[s.Length-2] == '1'))
                koncowka = Dane.cLanguage["CGlobalVerb24"];

            else
                koncowka = Dane.cLanguage["CGlobalVerb6"];
            
            return Nazwa + koncowka;
        }

        /// <summary>
        /// Shows an OK box titled from Dane's language table; unlike ErrorMessage, it writes
        /// nothing to the event log.
        /// </summary>
        public void InformationMessage(string message)
        {
            System.Windows.Forms.MessageBox.Show(
            message,
            Dane.cLanguage["CGlobalInformation"],
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Asterisk,
            System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
        #endregion
    }
}
