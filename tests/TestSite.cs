using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Sybase.PowerBuilder.DB;
using Sybase.PowerBuilder.Web;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Fresh databases from db/*.sql in a folder of their own, and a session started as the page
// starts it.
static class TestSite
{
	public static string NewDatabases()
	{
		string dir = Path.Combine(Path.GetTempPath(), "rpt-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		PBSQL.DatabaseFolder = dir;
		foreach (var name in new[] { "account", "reportdb" })
			Exec(name, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".sql")));
		Exec("account", "insert into employee values (7, 'E07', '张三', 3, 'sales');"
			+ "insert into sys_operator values ('system', 'sys', null, null, null);"
			+ "insert into sys_operator values ('zhang', 'pw7', 'y', 7, 'g1');");
		return dir;
	}

	public static void Exec(string db, string sql, params object[] args)
	{
		using (var c = new SqliteConnection("Data Source=" + Path.Combine(PBSQL.DatabaseFolder, db + ".db") + ";Version=3"))
		{
			c.Open();
			using (var cmd = c.CreateCommand())
			{
				cmd.CommandText = sql;
				for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@" + i, args[i]);
				cmd.ExecuteNonQuery();
			}
		}
	}

	public static object Scalar(string db, string sql)
	{
		using (var c = new SqliteConnection("Data Source=" + Path.Combine(PBSQL.DatabaseFolder, db + ".db") + ";Version=3"))
		{
			c.Open();
			using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; return cmd.ExecuteScalar(); }
		}
	}

	public static PBSession Start()
	{
		c__rpt.InitSession();
		return PBSession.CreateSession(typeof(c__rpt));
	}

	// Types an account and password into w_open and clicks Login.
	public static PBSession Login(string account, string password, PBSession session = null)
	{
		session = session ?? Start();
		var w = (c__w_open)session.ActiveWindow;
		w.sle_gh.Text = account;
		w.sle_2.Text = password;
		w.cb_1.RaiseClicked();
		return session;
	}

	public static string LastMessage(PBSession s) { return s.Messages.Select(m => m.Value).LastOrDefault(); }
}
