// Stand-in of the runtime's embedded SQL, and of SQL Server, over SQLite (Mono.Data.Sqlite).
// The database named by DBParm's PROVIDERSTRING='database=NAME' is NAME.db in the folder of the
// setting RPT_DB_DIR; DATASOURCE is never dialled. Not the real runtime.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Sybase.PowerBuilder.DB
{
	public class DBOutputVarInfo
	{
		public DBOutputVarInfo(bool isNull) { }
	}

	// The SQL text between the bound values: parts[0] value[0] parts[1] ...
	public class DBStatement
	{
		internal readonly string[] Parts;
		public DBStatement(string[] parts, IPBValue[] values) { Parts = parts; }
		public DBStatement(DBStatement statement, DBOutputVarInfo[] outputs) { Parts = statement.Parts; }
	}

	[SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
	public class GetDateFunction : SqliteFunction
	{
		public override object Invoke(object[] args) { return new PBDateTime(DateTime.Now).ToString(); }
	}

	public static class PBSQL
	{
		// The folder of the NAME.db files: the setting RPT_DB_DIR, else db/ in the site's folder.
		public static string DatabaseFolder = Environment.GetEnvironmentVariable("RPT_DB_DIR") ?? Path.Combine(PBSessionBase.SiteFolder, "db");

		static PBSQL() { SqliteFunction.RegisterFunction(typeof(GetDateFunction)); }

		// The T-SQL forms the given SQL uses, in SQLite's words.
		public static string Map(string sql)
		{
			sql = Regex.Replace(sql, @"^\s*selectblob\b", "select", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"^\s*updateblob\b", "update", RegexOptions.IgnoreCase);
			var top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (top.Success) sql = "select " + top.Groups[2].Value + " limit " + top.Groups[1].Value;
			sql = Regex.Replace(sql, @"^\s*insert\s+(?!into\b)(\w+)\s*\(", "insert into $1 (", RegexOptions.IgnoreCase);
			return Regex.Replace(sql, @"\+(?=\s*')|(?<='\s*)\+", "||");
		}

		public static void Start(IntPtr rt, PBTransaction t, PBBoolean freeLibraries)
		{
			Stop(rt, t);
			var name = Regex.Match((string)t.DBParm ?? "", @"PROVIDERSTRING\s*=\s*'database=([^';]*)", RegexOptions.IgnoreCase).Groups[1].Value;
			string path = Path.Combine(DatabaseFolder, name + ".db");
			if (name.Length == 0 || !File.Exists(path)) { Fail(t, "Cannot open database \"" + name + "\" requested by the login. The login failed."); return; }
			try
			{
				t.Connection = new SqliteConnection("Data Source=" + path + ";Version=3;FailIfMissing=True");
				t.Connection.Open();
				if (!(bool)t.AutoCommit) t.Transaction = t.Connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
				t.SQLCode = 0;
				t.SQLErrText = "";
			}
			catch (Exception e) { t.Connection = null; Fail(t, e.Message); }
		}

		// Commits and disconnects; a second Stop does nothing.
		public static void Stop(IntPtr rt, PBTransaction t)
		{
			if (t.Connection == null) return;
			try { t.Transaction?.Commit(); t.SQLCode = 0; }
			catch (Exception e) { Fail(t, e.Message); }
			t.Connection.Dispose();
			t.Connection = null;
			t.Transaction = null;
		}

		public static void Select(IntPtr rt, DBStatement s, IPBValue[] inputs, IPBValue[] outputs, PBDataType[] types, PBTransaction t)
		{
			Query(s, inputs, outputs, i => types[i] == PBDataType.PBLong ? typeof(PBLong) : types[i] == PBDataType.DATETIME ? typeof(PBDateTime) : typeof(PBString), t);
		}

		public static void SelectBlob(IntPtr rt, DBStatement s, IPBValue[] inputs, IPBValue[] outputs, PBTransaction t)
		{
			Query(s, inputs, outputs, i => typeof(PBBlob), t);
		}

		public static void Insert(IntPtr rt, DBStatement s, IPBValue[] inputs, PBTransaction t) { Execute(s, inputs, t); }

		public static void UpdateBlob(IntPtr rt, DBStatement s, IPBValue[] inputs, IPBValue blob, PBTransaction t) { Execute(s, inputs, t); }

		static void Fail(PBTransaction t, string text) { t.SQLCode = -1; t.SQLErrText = text; }

		// A command on the transaction's connection, its T-SQL mapped; the caller binds the values.
		internal static SqliteCommand Command(PBTransaction t, string sql)
		{
			if (t.Connection == null) throw new InvalidOperationException("Transaction not connected");
			var cmd = t.Connection.CreateCommand();
			cmd.Transaction = t.Transaction;
			cmd.CommandText = Map(sql);
			return cmd;
		}

		static SqliteCommand Command(DBStatement s, IPBValue[] inputs, PBTransaction t)
		{
			var sql = new System.Text.StringBuilder(s.Parts[0]);
			for (int i = 1; i < s.Parts.Length; i++) sql.Append("@p").Append(i - 1).Append(s.Parts[i]);
			var cmd = Command(t, sql.ToString());
			for (int i = 1; i < s.Parts.Length; i++)
				cmd.Parameters.AddWithValue("@p" + (i - 1), inputs == null || i > inputs.Length ? DBNull.Value : PBValues.ToDb(inputs[i - 1]));
			return cmd;
		}

		// SQLCode 0 with the outputs set, 100 when no row comes back (outputs left as they were).
		static void Query(DBStatement s, IPBValue[] inputs, IPBValue[] outputs, Func<int, Type> type, PBTransaction t)
		{
			try
			{
				using (var cmd = Command(s, inputs, t))
				using (var r = cmd.ExecuteReader())
				{
					t.SQLErrText = "";
					if (!r.Read()) { t.SQLCode = 100; return; }
					for (int i = 0; i < outputs.Length && i < r.FieldCount; i++)
						outputs[i] = (IPBValue)PBValues.From(r.GetValue(i), type(i));
					t.SQLCode = 0;
				}
			}
			catch (Exception e) { Fail(t, e.Message); }
		}

		static void Execute(DBStatement s, IPBValue[] inputs, PBTransaction t)
		{
			try
			{
				using (var cmd = Command(s, inputs, t))
				{
					t.SQLCode = cmd.ExecuteNonQuery() == 0 ? 100 : 0;
					t.SQLErrText = "";
				}
			}
			catch (Exception e) { Fail(t, e.Message); }
		}
	}
}
