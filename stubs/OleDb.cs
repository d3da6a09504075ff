// Stand-in for System.Data.OleDb with the Microsoft.Jet.OLEDB.4.0 provider, which Mono does not
// implement and which has no engine on Linux: only the members that the program calls, handing
// the work to SQLite through Mono.Data.Sqlite. Like Jet it binds every parameter by position,
// whether the text says ? or @name, gives integers back as Int32, and takes DELETE * FROM, Now()
// and Format(date, "yyyy-mm-dd").
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType { Integer, VarChar }

	public class OleDbConnection
	{
		public string ConnectionString;
		internal SqliteConnection sqlite;

		static OleDbConnection()
		{
			SqliteFunction.RegisterFunction(typeof(JetNow));
			SqliteFunction.RegisterFunction(typeof(JetFormat));
		}

		public ConnectionState State
		{
			get { return sqlite == null ? ConnectionState.Closed : sqlite.State; }
		}

		// Data Source="C:\...\baza.mdb": the file must exist, as for Jet
		public void Open()
		{
			string path = Regex.Match(ConnectionString, "Data Source=\"([^\"]*)\"").Groups[1].Value.Replace('\\', '/');
			sqlite = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
			sqlite.Open();
		}

		public void Close()
		{
			sqlite.Close();
		}
	}

	public class OleDbParameter
	{
		public OleDbType Type;
		public object Value;
	}

	public class OleDbParameterCollection : List<OleDbParameter>
	{
		public OleDbParameter Add(string name, OleDbType type)
		{
			OleDbParameter p = new OleDbParameter();
			p.Type = type;
			Add(p);
			return p;
		}

		public OleDbParameter AddWithValue(string name, object value)
		{
			OleDbParameter p = Add(name, OleDbType.VarChar);
			p.Value = value;
			return p;
		}
	}

	public class OleDbCommand
	{
		public OleDbConnection Connection;
		public CommandType CommandType;
		public string CommandText;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();

		internal SqliteCommand ToSqlite()
		{
			string sql = Regex.Replace(CommandText, @"@\w+", "?");
			sql = Regex.Replace(sql, @"^\s*DELETE\s+\*", "DELETE", RegexOptions.IgnoreCase);
			SqliteCommand cmd = new SqliteCommand(sql, Connection.sqlite);
			foreach (OleDbParameter p in Parameters)
			{
				SqliteParameter sp = new SqliteParameter();
				sp.Value = p.Type == OleDbType.Integer && p.Value != null ? Convert.ToInt32(p.Value) : p.Value;
				cmd.Parameters.Add(sp);
			}
			return cmd;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = ToSqlite())
				return cmd.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			using (SqliteCommand cmd = ToSqlite())
			{
				object o = cmd.ExecuteScalar();
				return o is long ? (object)Convert.ToInt32(o) : o;
			}
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;

		public int Fill(DataSet dataSet, string srcTable)
		{
			using (SqliteCommand cmd = SelectCommand.ToSqlite())
				return new SqliteDataAdapter(cmd).Fill(dataSet, srcTable);
		}
	}

	[SqliteFunction(Name = "Now", Arguments = 0, FuncType = FunctionType.Scalar)]
	class JetNow : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	// Jet's format letters: m is the month (n the minute)
	[SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
	class JetFormat : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] == null || args[0] is DBNull)
				return null;
			DateTime date = Convert.ToDateTime(args[0], CultureInfo.InvariantCulture);
			return date.ToString(args[1].ToString().Replace("m", "M").Replace("n", "m"), CultureInfo.InvariantCulture);
		}
	}
}
