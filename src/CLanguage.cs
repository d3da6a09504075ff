/*
 * Loads name/value text pairs from lang\<code>.xml into a list and looks them up by name, ignoring
 * case. Add rejects a name that is already present, so the first entry for a name wins. Unknown
 * names read as null, and writes to them are ignored.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.IO;


namespace Mailer
{
	public class CLanguage
	{
		
		
		
		private ArrayList m_variables = new ArrayList();
		private class CLanguageMessage
		{
			public string Name;
			public string Value;
			public CLanguageMessage(string name, string value)
			{
				Name=name;
				Value=value;
			}
		}
		public string LangCode;
		public bool Get(string language_code)
		{
			LangCode = language_code;

			string fname="";
			try
			{
				// Falls back to a path relative to the working directory if StartupPath throws.
				fname = Application.StartupPath + "\\lang\\" + language_code + ".xml";
			} catch { fname = "lang\\" + language_code + ".xml";
			}
			try
			{
				// A missing file returns true with no entries added; a read error sets LangCode to
				// "en" and returns false, keeping the entries already read.
				if (File.Exists(fname))
				{
					 XmlTextReader reader = new XmlTextReader(fname);

					while (reader.Read())
					{
						// Each ITEM element, in any letter case, gives its id attribute as the
						// name and its text content as the value.
						if (reader.Name.ToUpper() == "ITEM")
						{ // item start
							reader.MoveToAttribute("id");
							reader.ReadAttributeValue();
							string c_name = reader.Value;
							reader.MoveToContent();
							string c_value = reader.ReadString();
							this.Add(c_name, c_value);
							reader.MoveToElement();
						}
					}

					reader.Close();
				}
			}
			catch
			{
				LangCode="en";
				return false;
			}
			return true;

		}
		
		public bool Add(string name, string value)
		{
			// Grows the capacity by 8 once fewer than 8 free slots remain.
			if (Count > this.m_variables.Capacity - 8)
				this.m_variables.Capacity = this.m_variables.Capacity + 8;

			if (this.VariableIndex(name) != -1)
				return false;

			m_variables.Add(new CLanguageMessage(name, value));

			return true;
		}

		public void ClearValues()
		{
			foreach (CLanguageMessage clvi in this.m_variables)
			{
				clvi.Value = null;
			}
		}

		public bool IsTable()
		{
			if (Count > 1) return true;
			return false;
		}


		/// <summary>
		/// An unknown name gives index -1, and RemoveAt(-1) throws ArgumentOutOfRangeException.
		/// </summary>
		public void ClearVariable(string name)
		{
			this.m_variables.RemoveAt(this.VariableIndex(name));
		}

		public int Count
		{
			get { return this.m_variables.Count; }
		}

		public string GetName(int index)
		{
			if (0<=index && index<Count)
				return (this.m_variables[index] as CLanguageMessage).Name;
			return string.Empty;
		}

		/// <summary>
		/// An unknown name maps to index -1, which the int indexer treats as out of range.
		/// </summary>
		public string this[string name]
		{
			get
			{
				return this[this.VariableIndex(name)];
			}
			set
			{
				this[this.VariableIndex(name)] = value;
			}
		}

		public string this[int index]
		{
			get
			{
				if (0<=index && index<Count)
					return (this.m_variables[index] as CLanguageMessage).Value;
				return null;
			}
			set
			{
				if (0<=index && index<Count)
					((CLanguageMessage)this.m_variables[index]).Value = value;
			}
		}

		/// <summary>
		/// Linear, case-insensitive scan; returns the first match or -1.
		/// </summary>
		private int VariableIndex(string name)
		{
			for (int i = 0; i < this.m_variables.Count; ++i)
				if (string.Compare((this.m_variables[i] as CLanguageMessage).Name, name, true) == 0)
					return i;
			return -1;
		}

	}
}
