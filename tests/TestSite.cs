/*
 * Shared setup for the in-process tests and the site fixture. It points PBSQL at a new temporary
 * folder of SQLite files, seeds accounts and report definitions, runs SQL against those files by
 * name, and starts or logs in sessions. NewDatabases must come before any Exec, because
 * DatabaseFolder decides which files Open reaches. Test parallelisation is turned off, so this
 * static folder does not change under a running test.
 */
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
		// A GUID-named folder means no two runs ever share database files.
		string dir = Path.Combine(Path.GetTempPath(), "rpt-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		PBSQL.DatabaseFolder = dir;
		// The schema scripts are read from beside the test binaries, one per database name.
		foreach (var name in new[] { "account", "reportdb" })
			Exec(name, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".sql")));
		// Seeds one employee and two operators. The second operator is the account that
		// ReportTests.List logs in without inserting.
		Exec("account", "insert into employee values (7, 'E07', '张三', 3, 'sales');"
			+ "insert into sys_operator values ('system', 'sys', null, null, null);"
			+ "insert into sys_operator values ('zhang', 'pw7', 'y', 7, 'g1');");
		return dir;
	}

	// Report 1's parameter form: a char, a date and a decimal parameter, and a hidden column.
	public const string Form = @"release 9;
datawindow(units=0 color=16777215 )
table(column=(type=char(20) name=cust dbname=""cust"" )
 column=(type=date name=since dbname=""since"" )
 column=(type=decimal(2) name=minimum dbname=""minimum"" )
 column=(type=char(10) name=note dbname=""note"" ) )
text(band=detail text=""01 客户"" name=cust_t )
text(band=detail text=""02 开始日期"" name=since_t )
text(band=detail text=""03 金额"" name=minimum_t )
column(band=detail id=1 tabsequence=10 name=cust visible=""1"" )
column(band=detail id=2 tabsequence=20 name=since visible=""1"" )
column(band=detail id=3 tabsequence=30 name=minimum visible=""1"" )
column(band=detail id=4 tabsequence=40 name=note visible=""0"" )";

	public const string Layout = @"release 9;
datawindow(units=0 )
table(column=(type=char(20) name=name dbname=""sales.name"" )
 column=(type=decimal(2) name=amount dbname=""sales.amount"" )
 retrieve=""select name, amount from sales where name like :a1 and sdate >= replace(:a2, '/', '-') and amount >= :a3 order by name""
 arguments=((""a1"", string),(""a2"", string),(""a3"", string)) )
text(band=header text=""客户"" name=name_t )
column(band=detail id=1 name=name visible=""1"" )";

	// Reports 1 and 2 granted to zhang, 3 (on its own database, shop) to li; 2 has no layout.
	public static void AddReports()
	{
		// @0 binds Form and @1 binds Layout. Report 3 gets fvar10 = '1' plus connection fields.
		// Report 2 has a form row but no layout row. The sales table lives in reportdb.
		TestSite.Exec("reportdb", "insert into sysrpt (fid, fname) values (1, '销售报表'), (2, '库存报表'), (3, '店铺报表');"
			+ "update sysrpt set fvar10 = '1', FVar1 = 'PROVIDER=''SQLOLEDB'',DATASOURCE=''10.0.0.9'',PROVIDERSTRING=''database=shop''', FVar2 = 'sa' where fid = 3;"
			+ "insert into sysrpt_right values ('zhang', 1), ('zhang', 2), ('li', 3);"
			+ "insert into dwsyntax values (11, 'rptcanshuform1', 1), (12, 'rpt1', 1), (21, 'rptcanshuform2', 1), (31, 'rptcanshuform3', 1), (32, 'rpt3', 1);"
			+ "insert into dwSysRpt values (11, @0), (12, @1), (21, @0), (31, @0), (32, @1);"
			+ "create table sales (name text, sdate text, amount real);"
			+ "insert into sales values ('ann', '2024-01-01', 5), ('bob', '2024-03-05', 12.5), ('cid', '2024-06-01', 40);", Form, Layout);
		// Opening a database name that has no file yet creates it, which is how shop.db comes to
		// exist.
		TestSite.Exec("shop", "create table sales (name text, sdate text, amount real); insert into sales values ('shop', '2020-01-01', 1);");
	}

	static SqliteConnection Open(string db)
	{
		// Each database name maps to a file of that name with a .db extension inside
		// DatabaseFolder.
		var c = new SqliteConnection("Data Source=" + Path.Combine(PBSQL.DatabaseFolder, db + ".db") + ";Version=3");
		c.Open();
		return c;
	}

	public static void Exec(string db, string sql, params object[] args)
	{
		using (var c = Open(db))
		{
			using (var cmd = c.CreateCommand())
			{
				cmd.CommandText = sql;
				// args bind by position as @0, @1 and so on. A string that holds several
				// statements runs in this one call.
				for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@" + i, args[i]);
				cmd.ExecuteNonQuery();
			}
		}
	}

	public static object Scalar(string db, string sql)
	{
		using (var c = Open(db))
		using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; return cmd.ExecuteScalar(); }
	}

	public static PBSession Start()
	{
		c__rpt.InitSession();
		return PBSession.CreateSession(typeof(c__rpt));
	}

	// Types an account and password into w_open and clicks Login.
	public static PBSession Login(string account, string password, PBSession session = null)
	{
		// Reuses the session if one is given. Otherwise it starts a new one, whose active window
		// is w_open.
		session = session ?? Start();
		var w = (c__w_open)session.ActiveWindow;
		w.sle_gh.Text = account;
		w.sle_2.Text = password;
		w.cb_1.RaiseClicked();
		return session;
	}

	/// <summary>
	/// Returns null when the session has no messages.
	/// </summary>
	public static string LastMessage(PBSession s) { return s.Messages.Select(m => m.Value).LastOrDefault(); }
}
