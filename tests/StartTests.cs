/*
 * Checks that a new session opens the login window as its active window and as the application's
 * w_open, with its title, width and controls.
 */
using Sybase.PowerBuilder.Web;
using Xunit;

public class StartTests
{
	[Fact]
	public void SessionOpensTheLoginWindow()
	{
		c__rpt.InitSession();
		var session = PBSession.CreateSession(typeof(c__rpt));

		var w = Assert.IsType<c__w_open>(session.ActiveWindow);
		Assert.Same(w, c__rpt.GetCurrentApplication().w_open);
		Assert.Equal("讯维报表中心", (string)w.Title);
		Assert.Equal(4709, (int)w.Width);
		Assert.Contains(w.sle_gh, w.Children);
		Assert.True((bool)w.sle_2.Password);
		Assert.Equal("Login", (string)w.cb_1.Text);
		Assert.True(w.cb_1.HasClicked);
	}
}
