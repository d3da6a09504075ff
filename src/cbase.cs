/*
 * Wraps one OleDbConnection to the Jet database baza.mdb in the program's folder. It gives the
 * rest of the program typed reads, inserts, updates and deletes on the profile, groups, adresy,
 * kolejka, skrypty and kopia_bazy tables. Open or FastOpen must run before the query methods,
 * because each of them builds a new OleDbCommand on the shared connection and executes it at once.
 * Most reads return a single scalar and fall back to 0, "" or false when there is no row, the
 * value is NULL, or an exception occurs; writes return true or false. Most failures go to
 * CGlobal.Dane.ErrorMessage. Query stores its failure in LastErrorMessage instead, a few methods
 * stay silent, and GetProfiles and GetGroups let exceptions through.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace Mailer
{
    public class CBase
    {
        /// <summary>
        /// Created unopened in the constructor and shared by every command in the class. It is
        /// public, so callers can also use it directly. A command run while it is closed throws,
        /// and the catching methods turn that into their default result.
        /// </summary>
        public OleDbConnection connection;
        /// <summary>
        /// Written only by Query when its statement fails. No other method sets it, and a later
        /// successful Query leaves the previous text in place.
        /// </summary>
        public string LastErrorMessage;

        public CBase()
        {
            // The connection string is assigned later by Open or FastOpen, so until one of them
            // runs the connection cannot execute anything.
            connection = new OleDbConnection();
        }

        // nazwa kolumny bez nawiasow kwadratowych
        private static string SafeColumn(string name)
        {
            // A null name becomes an empty string rather than an exception, so the built SQL then
            // holds an empty bracketed identifier.
            if (name == null)
                return "";
            // Removing every [ and ] keeps the caller's text inside the single bracket pair that
            // the query builders wrap around it. For example, "a]b" becomes "ab". All other
            // characters pass through unchanged.
            return name.Replace("[", "").Replace("]", "");
        }

        public void Close()
        {
            // Closing only when the state is Open lets Close be called twice, or before any Open,
            // without throwing.
            if (connection.State == System.Data.ConnectionState.Open)
                connection.Close();
        }

        public void FastOpen()
        {
            // The path is built from the executable's folder, so the .mdb file must sit beside the
            // program. The Jet 4.0 OLE DB provider named here is 32-bit only, so the process must
            // run as 32-bit to load it.
            connection.ConnectionString = " Data Source=\"" + Application.StartupPath + "\\\\baza.mdb\";	Provider=\"Microsoft.Jet.OLEDB.4.0\";";
            // Unlike Open, this method checks for no file and catches nothing: a missing file or a
            // provider error reaches the caller as an exception.
            connection.Open();
        }

        public bool Open()
        {
            // sprawdzenie czy jest plik z baza
            if (!File.Exists(Application.StartupPath + "\\baza.mdb"))
            {
                // The message text is looked up by key in CGlobal.Dane.cLanguage, so its wording
                // follows the loaded language table.
                CGlobal.Dane.ErrorMessage(CGlobal.Dane.cLanguage["CBaseNoBaseFile"]);
                // Returning here happens before the connection string is set, so the connection
                // stays unopened. Callers must check this result before issuing any query.
                return false;
            }
            
            // otwarcie bazy danych
            connection.ConnectionString = " Data Source=\"" + Application.StartupPath + "\\\\baza.mdb\";	Provider=\"Microsoft.Jet.OLEDB.4.0\";";
            try
            {
                connection.Open();
                return true;
            }
            catch (Exception e)
            {
                // MessageBox.Show takes the body text first and the caption second, so the
                // exception's Source becomes the body and its Message the title.
                MessageBox.Show(e.Source, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs whatever non-query SQL text it is given, with no parameters, so any values must
        /// already be inside the text. On failure it records the message in LastErrorMessage
        /// instead of calling CGlobal.Dane.ErrorMessage, which leaves it to the caller to decide
        /// what to show.
        /// </summary>
        public bool Query(string query)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = query;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                LastErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Counts the rows of kopia_bazy. DodajWersje adds one row and CzyscWersje removes all of
        /// them, so the count equals the number of DodajWersje calls since the last clear. Every
        /// failure, including a missing table, quietly gives 0, so 0 cannot tell an empty table
        /// from an error.
        /// </summary>
        public int WersjaBazy()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "SELECT count(*) as cnt FROM kopia_bazy";
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    // The unboxing cast requires the boxed value to be exactly an Int32; any other
                    // numeric type throws and ends in the catch as 0.
                    return (int)o;
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public bool CzyscWersje()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Jet accepts the DELETE * FROM form. With no WHERE clause every row of kopia_bazy
                // is removed, which brings WersjaBazy back to 0. Errors are swallowed and show
                // only as false.
                com.CommandText = "DELETE * from kopia_bazy";
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DodajWersje(string nazwa)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "INSERT INTO kopia_bazy ([nazwa]) values(?)";
                // The single positional marker takes nazwa. The empty parameter name is accepted
                // because binding is by order.
                com.Parameters.Add("", OleDbType.VarChar).Value = nazwa;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //------------------------------------
        // zwraca ilość adresów dla skryptu
        public int IloscAdresow(int skrypt_id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // This count covers every row for the script id, including rows whose [deleted]
                // flag is set. IloscAdresowWszystkich, by contrast, keeps only [deleted]=0.
                com.CommandText = "SELECT count(*) as cnt FROM adresy WHERE  [skrypt_id]=@skrypt_id";
                com.Parameters.Add("@skrypt_id", OleDbType.Integer).Value = skrypt_id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    // count(*) always yields one row, so a script with no addresses reaches 0
                    // through the count itself rather than through the null check below.
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                // The error is handed to CGlobal.Dane.ErrorMessage, and the caller then receives
                // 0, the same value as a genuinely empty result.
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        public int IloscAdresowWGrupie(int group_id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                
                // A group_id of 0 or less drops the group filter and counts every address of the
                // current profile. For example, group_id 5 counts rows with profil_id equal to
                // ProfileId and group_id 5, while group_id 0 counts the whole profile.
                if (group_id > 0 )
                    com.CommandText = "SELECT count(*) as cnt FROM adresy WHERE [profil_id]=@profil_id and [group_id]=@group_id";
                else 
                    com.CommandText = "SELECT count(*) as cnt FROM adresy WHERE [profil_id]=@profil_id";
                
                // The profile id is read from CGlobal.Dane.ProfileId, not from an argument, so the
                // result follows whichever profile is current at the time of the call.
                com.Parameters.Add("@profil_id", OleDbType.Integer).Value = CGlobal.Dane.ProfileId;
                // The second parameter is added only when the SQL contains a second marker, and
                // always after the first, which keeps the positional order aligned.
                if ( group_id > 0 )
                    com.Parameters.Add("@group_id", OleDbType.Integer).Value = group_id;
                com.Connection = connection;
                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        //------------------------------------
        // zwraca ilość profili
        public int IloscProfili()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // Errors here are swallowed without any message, so a missing or unreadable table
                // looks the same as having no profiles.
                com.CommandText = "SELECT count(*) as cnt FROM profile";
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int IloscAdresowWszystkich()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // Counts across all profiles and scripts at once, keeping only rows whose
                // [deleted] column is 0.
                com.CommandText = "SELECT count(*) as cnt FROM adresy WHERE [deleted]=0";
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        //------------------------------
        // zwraca id adresu
        public int GetIdAdres(string email, int profile_id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // If several rows match, ExecuteScalar returns the id from the first row. No match
                // gives null and therefore 0, so 0 means "not found" as long as real ids are above
                // 0.
                com.CommandText = "SELECT id FROM adresy WHERE email=@email and [profile_id]=@profile_id";
                com.Parameters.Add("@email", OleDbType.VarChar).Value = email;
                com.Parameters.Add("@profile_id", OleDbType.Integer).Value = profile_id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        //------------------------------
        // zwraca id kategorii
        public int GetIdGroup(string nazwa, int profile_id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // Looks a group up by exact name within one profile. A name repeated within the
                // profile returns only the first row's id; no match, or an error, returns 0.
                com.CommandText = "SELECT id FROM groups WHERE nazwa=@nazwa and [profile_id]=@profile_id";
                com.Parameters.Add("@nazwa", OleDbType.VarChar).Value = nazwa;
                com.Parameters.Add("@profile_id", OleDbType.Integer).Value = profile_id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        // aktualizacja statusu adresu w bazie
        public bool UpdateAdresy(int id, string nazwa, bool deleted)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // The positional order is nazwa, deleted, id, matching the three Add calls below.
                com.CommandText = "UPDATE adresy SET [nazwa]=?, [deleted]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.VarChar).Value = nazwa;
                // Convert.ToInt32 turns the flag into 1 for true and 0 for false, the same values
                // the [deleted]=0 filters in the count queries test.
                com.Parameters.Add("", OleDbType.Integer).Value = Convert.ToInt32(deleted);
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                // The affected-row count from ExecuteNonQuery is ignored, so an id that matches no
                // row still returns true. Only an exception gives false, and the same holds for
                // every update and delete in this class.
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        // aktualizacja statusu adresu w bazie
        public bool UpdateAdresy(int id, string url, bool deleted, string kraj)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Values bind by position: url, deleted, kraj, id.
                com.CommandText = "UPDATE adresy SET [url]=?, [deleted]=?, [kraj]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.VarChar).Value = url;
                com.Parameters.Add("", OleDbType.Integer).Value = Convert.ToInt32(deleted);
                com.Parameters.Add("", OleDbType.VarChar).Value = kraj;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        // aktualizacja statusu kategorii w bazie
        public bool UpdateKategorie(int id, string url, bool deleted, string arg1, string arg2, string arg3)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // There are six positional markers: url, deleted, arg1, arg2, arg3, id. Adding or
                // reordering a column in the SET list means moving the matching Add call as well.
                com.CommandText = "UPDATE kategorie SET [url]=?, [deleted]=?, [arg1]=?, [arg2]=?, [arg3]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.VarChar).Value = url;
                com.Parameters.Add("", OleDbType.Integer).Value = Convert.ToInt32(deleted);
                com.Parameters.Add("", OleDbType.VarChar).Value = arg1;
                com.Parameters.Add("", OleDbType.VarChar).Value = arg2;
                com.Parameters.Add("", OleDbType.VarChar).Value = arg3;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        // dodanie adresu do bazy
        public bool CreateAdres(string email, string nazwa_wyswietlana, int ProfileId, int GroupId)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // No duplicate check is made before inserting. GetIdAdres with the same email and
                // profile id can be called first to find out whether the address already exists.
                com.CommandText = "INSERT INTO adresy ([email],[nazwa], [profile_id], [group_id]) values(?,?,?,?)";
                com.Parameters.Add("", OleDbType.VarChar).Value = email;
                com.Parameters.Add("", OleDbType.VarChar).Value = nazwa_wyswietlana;
                com.Parameters.Add("", OleDbType.Integer).Value = ProfileId;
                com.Parameters.Add("", OleDbType.Integer).Value = GroupId;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        // dodanie kategorii
        public bool CreateGroup(int ProfileId, string nazwa_wyswietlana)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // The name is inserted before the profile id, matching the column list. Duplicate
                // names are not rejected here, and GetIdGroup would later return only one of them.
                com.CommandText = "INSERT INTO groups ([nazwa], [profile_id]) values(?,?)";
                com.Parameters.Add("", OleDbType.VarChar).Value = nazwa_wyswietlana;
                com.Parameters.Add("", OleDbType.Integer).Value = ProfileId;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        // aktualizacja daty wykonania kolejki
        public bool SetDateWykonaniaKolejki(int id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Jet's now() stamps the current date and time at execution.
                // IloscWykonanychDzisiaj and IloscWykonanychDzisiajDobrze later compare this stamp
                // by calendar day.
                com.CommandText = "UPDATE kolejka SET [data_wykonania]=now() WHERE id=?";
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                // This method reports failures through CGlobal.Dane.AddEventLog rather than
                // ErrorMessage, with a fixed prefix that names the operation.
                CGlobal.Dane.AddEventLog("data wykonania kolejki: " + e.Message);
                return false;
            }
        }

        public int IloscWykonanychDzisiaj()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // Formatting both sides as yyyy-mm-dd compares only the calendar day, ignoring the
                // time. A row stamped late on the previous day and one stamped a minute ago
                // produce different strings, so only the latter is counted. Rows of other profiles
                // and rows with [deleted] set are excluded.
                com.CommandText = "SELECT count(*) as cnt FROM kolejka WHERE [profil_id]=@profil_id and [deleted]=0 and Format([data_wykonania], \"yyyy-mm-dd\")=Format(Now(), \"yyyy-mm-dd\")";
                com.Parameters.Add("@profil_id", OleDbType.Integer).Value = CGlobal.Dane.ProfileId;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        public int IloscWykonanychDzisiajDobrze()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // This is the same query as IloscWykonanychDzisiaj with status=1 added. Its rows
                // are a subset of that query's rows, so at the same moment it never returns a
                // larger count.
                com.CommandText = "SELECT count(*) as cnt FROM kolejka WHERE [profil_id]=@profil_id and status=1 and [deleted]=0 and Format([data_wykonania], \"yyyy-mm-dd\")=Format(Now(), \"yyyy-mm-dd\")";
                com.Parameters.Add("@profil_id", OleDbType.Integer).Value = CGlobal.Dane.ProfileId;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        // nazwa profili
        public string GetProfileNazwa(int id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // Returns "" both when no profile has the id and when nazwa is NULL, so callers
                // cannot tell the two cases apart.
                com.CommandText = "SELECT [nazwa] FROM profile WHERE [id]=@id";
                com.Parameters.Add("@id", OleDbType.Integer).Value = id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (string)o;
                }
                return "";
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return "";
            }
        }

        public string GetProfileItem(int id, string Item)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // Item names a column chosen at run time and is spliced into the SQL after
                // SafeColumn strips its brackets; only the id is passed as a parameter.
                com.CommandText = "SELECT ["+SafeColumn(Item)+"] FROM profile WHERE [id]=@id";
                com.Parameters.Add("@id", OleDbType.Integer).Value = id;
                com.Connection = connection;

                // With no row for the id, or a NULL value, the caller gets "". A non-text column
                // makes the cast throw, which ends in the catch and returns "".
                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (string)o;
                }
                return "";
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return "";
            }
        }

        public string GetAdresItem(int id, string Item)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "SELECT [" + SafeColumn(Item) + "] FROM adresy WHERE [id]=@id";
                com.Parameters.Add("@id", OleDbType.Integer).Value = id;
                com.Connection = connection;

                // Same rule as GetProfileItem: a missing id yields "", and a non-text column
                // yields "" after the error dialog.
                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (string)o;
                }
                return "";
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return "";
            }
        }

        public int GetAdresItemInt(int id, string Item)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType  = System.Data.CommandType.Text;
                // Uses ? rather than @id, but both forms bind the same way here, by position.
                com.CommandText = "SELECT ["+SafeColumn(Item)+"] FROM adresy WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if ( o != null && o != DBNull.Value )
                {
                    // Negative stored values are clamped to 0: for example, -1 gives 0 and 7 gives
                    // 7. NULL, a missing row and a non-Int32 column also end as 0.
                    if ((int)o < 0 )
                        return 0;
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        public string GetGroupItem(int id, string Item)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "SELECT [" + SafeColumn(Item) + "] FROM groups WHERE [id]=@id";
                com.Parameters.Add("@id", OleDbType.Integer).Value = id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                // Same rule as GetProfileItem: a missing id yields "", and a non-text column
                // yields "" after the error dialog.
                if (o != null && o != DBNull.Value)
                {
                    return (string)o;
                }
                return "";
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return "";
            }
        }

        public int GetProfileItemInt(int id, string Item)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "SELECT [" + SafeColumn(Item) + "] FROM profile WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    // The same clamp as in GetAdresItemInt applies: for example, -3 comes back as
                    // 0, and any value of 0 or above is returned unchanged.
                    if ((int)o < 0)
                        return 0;
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        public bool GetProfileItemBool(int id, string Item)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "SELECT [" + SafeColumn(Item) + "] FROM profile WHERE [id]=@id";
                com.Parameters.Add("@id", OleDbType.Integer).Value = id;
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    // Convert.ToBoolean passes a Jet Yes/No value through, maps any nonzero number
                    // to true and 0 to false, and parses the strings "True" and "False". Any other
                    // text throws and ends as false.
                    return Convert.ToBoolean(o);
                }
                return false;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }



        public bool UpdateProfileNazwa(int id, string Nazwa)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Only the name column is written; every other column of the profile row keeps its
                // value.
                com.CommandText = "UPDATE profile SET [nazwa]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.VarChar).Value = Nazwa;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool UpdateProfileItem(int id, string Item, int Value)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // The column name is spliced into the text, while the value and the id are bound
                // as parameters in that order.
                com.CommandText = "UPDATE profile SET ["+SafeColumn(Item)+"]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = Value;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Same shape as the integer UpdateProfileItem, but aimed at the groups table; the string
        /// overload further down differs only in binding the value as VarChar.
        /// </summary>
        public bool UpdateGroupItem(int id, string Item, int Value)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "UPDATE groups SET [" + SafeColumn(Item) + "]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = Value;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool UpdateAdresItem(int id, string Item, int Value)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Writes an integer into the chosen column of one address row; the string overload
                // below does the same with a VarChar parameter.
                com.CommandText = "UPDATE adresy SET [" + SafeColumn(Item) + "]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = Value;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool UpdateGroupItem(int id, string Item, string Value)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "UPDATE groups SET [" + SafeColumn(Item) + "]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.VarChar).Value = Value;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        /// <summary>
        /// The write counterpart of GetProfileItemBool for flag columns. The flag and the id are
        /// bound in that order after the column name is spliced in.
        /// </summary>
        public bool UpdateProfileItem(int id, string Item, bool Value)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "UPDATE profile SET [" + SafeColumn(Item) + "]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = Value;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool UpdateProfileItem(int id, string Item, string Value)
        {
            // Only this string overload replaces a null Value with "", so the column receives
            // empty text. UpdateAdresItem and UpdateGroupItem assign their Value to the parameter
            // exactly as given.
            if (Value == null)
                Value = "";
            
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "UPDATE profile SET [" + SafeColumn(Item) + "]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.VarChar).Value = Value;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }
        
        public bool UpdateAdresItem(int id, string Item, string Value)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                com.CommandText = "UPDATE adresy SET [" + SafeColumn(Item) + "]=? WHERE [id]=?";
                com.Parameters.Add("", OleDbType.VarChar).Value = Value;
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool DeleteProfile(int id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // The profile row is deleted first and its addresses second, as two separate
                // statements with no transaction. A failure in the second statement leaves the
                // profile already gone and returns false.
                com.CommandText = "DELETE from profile WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();

                OleDbCommand com2 = new OleDbCommand();
                com2.Connection = connection;
                com2.CommandType = System.Data.CommandType.Text;
                // Addresses are matched on [profile_id]; the groups table is not touched by this
                // method.
                com2.CommandText = "DELETE from adresy WHERE [profile_id]=?";
                com2.Parameters.Add("", OleDbType.Integer).Value = id;
                com2.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool DeleteGroup(int id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Removes only the group row. Its addresses stay until DeleteAdresyFromGroup is
                // called with the same id.
                com.CommandText = "DELETE from groups WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool DeleteAdresyFromGroup(int group_id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Deletes every address carrying this group id, regardless of profile or [deleted]
                // flag.
                com.CommandText = "DELETE from adresy WHERE [group_id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = group_id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool DeleteAdres(int id)
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // This is a hard delete of one row, as opposed to setting the [deleted] flag
                // through UpdateAdresy or UpdateAdresItem.
                com.CommandText = "DELETE from adresy WHERE [id]=?";
                com.Parameters.Add("", OleDbType.Integer).Value = id;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public bool CreateProfile(string Nazwa, string Opis, string NazwaWyswietlana, string Smtp, string Login, string Haslo, string Email, string Port, int smtp_auth, int ssl)
        {
            try
            {
                // An empty Port defaults to "25". A null Port throws on Length, which the catch
                // reports before returning false.
                if (Port.Length == 0)
                    Port = "25";

                OleDbCommand com = new OleDbCommand();
                com.Connection = connection;
                com.CommandType = System.Data.CommandType.Text;
                // Ten positional markers are bound in the order of the Add calls below. Port is
                // stored as text, while smtp_auth and ssl are stored as integers.
                com.CommandText = "INSERT INTO profile ([nazwa],[opis],[nazwa_wyswietlana],[smtp],[login],[haslo],[email],[port],[smtp_auth],[ssl]) values(?,?,?,?,?,?,?,?,?,?)";
                com.Parameters.Add("", OleDbType.VarChar).Value = Nazwa;
                com.Parameters.Add("", OleDbType.VarChar).Value = Opis;
                com.Parameters.Add("", OleDbType.VarChar).Value = NazwaWyswietlana;
                com.Parameters.Add("", OleDbType.VarChar).Value = Smtp;
                com.Parameters.Add("", OleDbType.VarChar).Value = Login;
                com.Parameters.Add("", OleDbType.VarChar).Value = Haslo;
                com.Parameters.Add("", OleDbType.VarChar).Value = Email;
                com.Parameters.Add("", OleDbType.VarChar).Value = Port;
                com.Parameters.Add("", OleDbType.Integer).Value = smtp_auth;
                com.Parameters.Add("", OleDbType.Integer).Value = ssl;
                com.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return false;
            }
        }

        public int GetLastProfileId()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // max([id]) returns NULL on an empty table, which arrives as DBNull and yields 0.
                com.CommandText = "SELECT max([id]) FROM profile";
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }

        // profile wedlug nazwy: [id], [nazwa]
        public DataTable GetProfiles()
        {
            // Neither this method nor GetTable catches anything, so database errors reach the
            // caller as exceptions instead of the 0 or "" defaults used elsewhere.
            OleDbCommand com = new OleDbCommand();
            com.CommandText = "SELECT [id], [nazwa] FROM profile ORDER BY [nazwa]";
            return GetTable(com, "profile");
        }

        // grupy profilu wedlug nazwy: [id], [nazwa]
        public DataTable GetGroups(int profile_id)
        {
            OleDbCommand com = new OleDbCommand();
            com.CommandText = "SELECT [id], [nazwa] FROM groups WHERE [profile_id]=? ORDER BY [nazwa]";
            // The single positional marker filters by profile; the rows come back ordered by name
            // like those of GetProfiles.
            com.Parameters.Add("", OleDbType.Integer).Value = profile_id;
            return GetTable(com, "groups");
        }

        /// <summary>
        /// Shared by GetProfiles and GetGroups. It sets the command type and the shared connection
        /// on the prepared command, fills a new DataSet under the given table name, and returns
        /// that table. OleDbDataAdapter.Fill opens a closed connection for the call and closes it
        /// again, so this works whenever the connection string has been set.
        /// </summary>
        private DataTable GetTable(OleDbCommand com, string name)
        {
            com.CommandType = System.Data.CommandType.Text;
            com.Connection = connection;
            OleDbDataAdapter ad = new OleDbDataAdapter();
            ad.SelectCommand = com;
            DataSet dataSet = new DataSet();
            ad.Fill(dataSet, name);
            // Fill creates the table under the given name, so looking it up by that same name
            // returns it. A query with no rows still yields a table with its columns.
            return dataSet.Tables[name];
        }

        public int GetLastSkryptId()
        {
            try
            {
                OleDbCommand com = new OleDbCommand();
                com.CommandType = System.Data.CommandType.Text;
                // Works like GetLastProfileId but on the skrypty table: it returns the highest id,
                // or 0 when the table is empty or an error occurs.
                com.CommandText = "SELECT max([id]) FROM skrypty";
                com.Connection = connection;

                Object o = com.ExecuteScalar();
                if (o != null && o != DBNull.Value)
                {
                    return (int)o;
                }
                return 0;
            }
            catch (Exception e)
            {
                CGlobal.Dane.ErrorMessage(e.Message);
                return 0;
            }
        }
    }
}
