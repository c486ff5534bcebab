/*
 * Tests the report list window end to end, in process. The constructor builds new databases and
 * report rows for every test. Each test logs an account in, then double-clicks a list row to load
 * that report's parameter form onto the first tab page. It clicks st_1 to fill dw_2 on the second
 * tab page, then checks the grid, the session messages and the sysrpt_log table. List must come
 * before Load and Names, which work on the window it returns.
 */
using System.IO;
using System.Linq;
using Sybase.PowerBuilder;
using Sybase.PowerBuilder.Web;
using Xunit;

public class ReportTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own database folder.
	/// NewDatabases must run first because AddReports writes into the files it creates.
	/// </summary>
	public ReportTests()
	{
		TestSite.NewDatabases();
		TestSite.AddReports();
	}

	static c__w_rpt_list List(string user, string password = "pw7")
	{
		// Only the account that NewDatabases already seeded skips this insert. Any other name
		// first gets a sys_operator row so that the login can find it.
		if (user != "zhang") TestSite.Exec("account", "insert into sys_operator (usersn, password) values (@0, @1)", user, password);
		return (c__w_rpt_list)TestSite.Login(user, password).ActiveWindow;
	}

	static void Load(c__w_rpt_list w, int fid)
	{
		// Find searches every row from 1 to RowCount for the fid. The row it returns is passed to
		// DoubleClicked, which is what loads that report.
		w.dw_rpt_list.RaiseDoubleClicked((long)w.dw_rpt_list.Find("fid=" + fid, 1, w.dw_rpt_list.RowCount()));
	}

	/// <summary>
	/// Reads the name column of each row in DataWindow order, starting at row 1. It gives an empty
	/// array when there are no rows.
	/// </summary>
	static string[] Names(PBDataWindow dw) { return Enumerable.Range(1, (int)(long)dw.RowCount()).Select(r => (string)dw.GetItemString(r, "name")).ToArray(); }

	[Fact]
	public void ListsTheUsersReportsAndEveryReportForJdoe()
	{
		var list = List("zhang").dw_rpt_list;
		// sysrpt_right grants the seeded account reports 1 and 2, so its list has two rows. A
		// newly inserted operator is expected to see all three reports.
		Assert.Equal(2, (long)list.RowCount());
		Assert.Equal(new[] { "销售报表", "库存报表" }, Enumerable.Range(1, 2).Select(r => (string)list.GetItemString(r, "fname")));
		Assert.Equal(3, (long)List("jdoe").dw_rpt_list.RowCount());
	}

	[Fact]
	public void ResizeFitsTheTabAndBothDataWindowsToTheWorkspace()
	{
		var w = List("zhang");
		// Sizes follow a 4654 by 2844 workspace. The tab is 4654 - 864 = 3790 wide and 2836 high.
		// dw_1 is then 3790 - 64 = 3726 wide and 2836 - 202 = 2634 high, and dw_2 is 3762 wide and
		// 2562 high.
		Assert.Equal(4654 - 864, (int)w.tablist.Width);
		Assert.Equal(2844 - 8, (int)w.tablist.Height);
		Assert.Equal((int)w.tablist.Height, (int)w.dw_rpt_list.Height);
		Assert.Equal(4654 - 864 - 64, (int)w.tablist.page1.dw_1.Width);
		Assert.Equal(2836 - 152 - 50, (int)w.tablist.page1.dw_1.Height);
		Assert.Equal(4654 - 864 - 28, (int)w.tablist.page2.dw_2.Width);
		Assert.Equal(2836 - 124 - 150, (int)w.tablist.page2.dw_2.Height);
	}

	[Fact]
	public void RunUsesDefaultsForEmptyParametersAndLogsTheRun()
	{
		var w = List("zhang");
		Load(w, 1);
		var form = w.tablist.page1.dw_1;
		Assert.Equal(1, (long)form.RowCount());
		Assert.Equal("02 开始日期", (string)form.Describe("since_t.text"));
		// Every form value is still empty here, yet all three sales rows come back, so empty
		// parameters take defaults that filter nothing. The run also moves to tab 2 and writes one
		// log row with all four syntax and data columns filled.
		w.tablist.page1.st_1.RaiseClicked();
		Assert.Equal(new[] { "ann", "bob", "cid" }, Names(w.tablist.page2.dw_2));
		Assert.Equal(2, (int)w.tablist.SelectedTab);
		Assert.Equal(1L, TestSite.Scalar("reportdb", "select count(*) from sysrpt_log where userid = 'zhang' and fid = 1 and fcanshuSyntax is not null and fcanshuData is not null and rptSyntax is not null and rptshuData is not null"));
	}

	[Fact]
	public void EnteredParametersAreRunKeptAndLoggedForTheNextLoad()
	{
		var w = List("zhang");
		Load(w, 1);
		var form = w.tablist.page1.dw_1;
		// The LIKE pattern, the date and the minimum together leave one sales row. The other two
		// rows have no b in their names.
		form.SetItem(1, "cust", new PBString("%b%"));
		form.SetItem(1, "since", new PBString("2024-02-01"));
		form.SetItem(1, "minimum", new PBString("10"));
		w.tablist.page1.st_1.RaiseClicked();
		Assert.Equal(new[] { "bob" }, Names(w.tablist.page2.dw_2));
		// The entered values are kept in the list row's string column as one tab-separated string.
		string entered = (string)w.dw_rpt_list.GetItemString(1, "string");
		Assert.Equal("%b%\t2024-02-01\t10\t", entered);

		// The next load in this session takes the syntax and input kept in the list row, even
		// when the report database no longer has the syntax.
		TestSite.Exec("reportdb", "delete from dwSysRpt");
		Load(w, 1);
		Assert.Equal("%b%", (string)form.GetItemString(1, "cust"));
		Assert.DoesNotContain(PBSession.CurrentSession.Messages, m => m.Value == "没有找到报表格式,请联系管理员!");

		// A new session reads the form's input back from the logged run.
		TestSite.Exec("reportdb", "insert into dwSysRpt values (11, @0), (12, @1)", TestSite.Form, TestSite.Layout);
		var again = List("zhang");
		Load(again, 1);
		Assert.Equal(entered, again.tablist.page1.dw_1.Data);
	}

	[Fact]
	public void LongParameterIsPassedAsItsNumber()
	{
		// The column type changes from decimal to long. With cust and since empty, only the amount
		// filter narrows the result: 5 fails, while 12.5 and 40 pass.
		TestSite.Exec("reportdb", "update dwSysRpt set RptSyntax2 = replace(RptSyntax2, 'type=decimal(2) name=minimum', 'type=long name=minimum') where fid = 11");
		var w = List("zhang");
		Load(w, 1);
		w.tablist.page1.dw_1.SetItem(1, "minimum", new PBString("10"));
		w.tablist.page1.st_1.RaiseClicked();
		Assert.Equal(new[] { "bob", "cid" }, Names(w.tablist.page2.dw_2));
	}

	[Fact]
	public void ReportWithoutLayoutSaysSo()
	{
		var w = List("zhang");
		Load(w, 2);
		// Report 2 has a dwsyntax row for its form but none for a layout. Loading stops with this
		// message and leaves dw_2 without syntax.
		Assert.Equal("没有找到报表格式,请联系管理员!", TestSite.LastMessage(PBSession.CurrentSession));
		Assert.Null(w.tablist.page2.dw_2.Syntax);
	}

	[Fact]
	public void ReportFlaggedInFvar10RunsOnItsOwnDatabase()
	{
		// The account granted report 3 is used here. fvar10 = '1' makes the run query shop.db, and
		// the single row there shows which database answered.
		var w = List("li");
		Load(w, 3);
		w.tablist.page1.st_1.RaiseClicked();
		Assert.Equal(new[] { "shop" }, Names(w.tablist.page2.dw_2));
	}

	[Fact]
	public void MissingReportDatabaseStopsTheRunWithTheConnectError()
	{
		var w = List("li");
		Load(w, 3);
		// shop.db is removed after the load but before the run. The connect error becomes the last
		// message, and no run is logged.
		File.Delete(Path.Combine(Sybase.PowerBuilder.DB.PBSQL.DatabaseFolder, "shop.db"));
		w.tablist.page1.st_1.RaiseClicked();
		Assert.StartsWith("数据库连接失败,错误为:Cannot open database \"shop\"", TestSite.LastMessage(PBSession.CurrentSession));
		Assert.Equal(0L, TestSite.Scalar("reportdb", "select count(*) from sysrpt_log"));
	}

	[Fact]
	public void ParameterHeaderWithoutOrderNumberStopsTheRun()
	{
		// This removes the two-digit order prefix from one header text. The run is then refused
		// before anything is retrieved, so dw_2 stays empty and nothing is logged.
		TestSite.Exec("reportdb", "update dwSysRpt set RptSyntax2 = replace(RptSyntax2, '02 开始日期', '开始日期') where fid = 11");
		var w = List("zhang");
		Load(w, 1);
		w.tablist.page1.st_1.RaiseClicked();
		Assert.Equal("参数命名不符合要求,前两位必须为参数顺序号!", TestSite.LastMessage(PBSession.CurrentSession));
		Assert.Equal(0, (long)w.tablist.page2.dw_2.RowCount());
		Assert.Equal(0L, TestSite.Scalar("reportdb", "select count(*) from sysrpt_log"));
	}

	[Fact]
	public void PrintWritesTheShownColumnsUnderTheirHeadingsWithTheModifiedPaperSizeAndOrientation()
	{
		var w = List("zhang");
		Load(w, 1);
		w.tablist.page1.st_1.RaiseClicked();
		// st_3 prints dw_2 to an HTML file in the session folder and sets that file as the pending
		// file. The page size and orientation show up both in the CSS and as data attributes.
		w.tablist.page2.st_3.RaiseClicked();
		var session = PBSession.CurrentSession;
		Assert.Equal("print_dw_2.html", session.PendingFile);
		string html = File.ReadAllText(Path.Combine(session.Folder, "print_dw_2.html"));
		Assert.Contains("size: A4 landscape", html);
		Assert.Contains("data-orientation=\"1\" data-paper-size=\"9\"", html);
		// Only the layout's one column object is printed, under its heading.
		Assert.Contains("<tr><th>客户</th></tr><tr><td>ann</td></tr>", html);
		Assert.Contains("<tr><td>cid</td></tr>", html);
	}
}
