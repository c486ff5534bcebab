/*
 * Checks the login flow against databases rebuilt before every test, since xUnit runs the
 * constructor for each test. A good account and password leave c__w_rpt_list as the session's only
 * window and store the operator in gs_userid. Empty or wrong entries keep c__w_open active with a
 * message, and a third failed attempt in one session ends that session.
 */
using System.IO;
using Xunit;

public class LoginTests
{
	public LoginTests() { TestSite.NewDatabases(); }

	[Fact]
	public void GoodLoginOpensTheReportListForTheOperator()
	{
		var s = TestSite.Login("zhang", "pw7");
		Assert.IsType<c__w_rpt_list>(s.ActiveWindow);
		Assert.Single(s.Windows);
		Assert.Equal("zhang", (string)c__rpt.GetCurrentApplication().gs_userid);
	}

	[Fact]
	public void SystemAndEmployeeNumberNameLogins()
	{
		TestSite.Login("system", "sys");
		Assert.Equal("system", (string)c__rpt.GetCurrentApplication().gs_userid);
		// An account written with a bar, as here, still yields the operator zhang, the same one
		// the plain account gives.
		var s = TestSite.Login("E07|张三", "pw7");
		Assert.IsType<c__w_rpt_list>(s.ActiveWindow);
		Assert.Equal("zhang", (string)c__rpt.GetCurrentApplication().gs_userid);
	}

	[Theory]
	[InlineData("", "pw7", "请输入账号!")]
	[InlineData("zhang", "", "请输入密码!")]
	public void EmptyFieldsAreAskedFor(string account, string password, string message)
	{
		var s = TestSite.Login(account, password);
		Assert.Equal(message, TestSite.LastMessage(s));
		Assert.IsType<c__w_open>(s.ActiveWindow);
	}

	[Fact]
	public void WrongPasswordClearsItAndTheThirdHalts()
	{
		var s = TestSite.Login("zhang", "bad");
		var w = (c__w_open)s.ActiveWindow;
		Assert.Equal("操作员口令无效，请重新登录", TestSite.LastMessage(s));
		Assert.Equal("", (string)w.sle_2.Text);
		Assert.False(s.Ended);
		TestSite.Login("zhang", "bad", s);
		Assert.False(s.Ended);
		// The third failure names another account and still ends the session, so failures are
		// counted per session, not per account.
		TestSite.Login("nobody", "bad", s);
		Assert.True(s.Ended);
	}

	[Fact]
	public void WrongPasswordInOneSessionLetsAnotherLogIn()
	{
		TestSite.Login("zhang", "bad");
		// This call passes no session, and it must succeed after the failure above, so a failure
		// count does not carry into a new login.
		var s = TestSite.Login("system", "sys");
		Assert.IsType<c__w_rpt_list>(s.ActiveWindow);
	}

	[Fact]
	public void MissingAccountDatabaseShowsTheConnectError()
	{
		// Without account.db the connection fails, and the test checks only the start of the
		// message, which includes the database name.
		File.Delete(Path.Combine(Sybase.PowerBuilder.DB.PBSQL.DatabaseFolder, "account.db"));
		var s = TestSite.Login("zhang", "pw7");
		Assert.StartsWith("请联系管理员,系统发生错误!数据库连接失败,错误为:Cannot open database \"account\"", TestSite.LastMessage(s));
		Assert.IsType<c__w_open>(s.ActiveWindow);
	}
}
