/*
 * Runs the built site as a separate process on a free loopback port and drives it over HTTP the
 * way a browser would. The tests post control values under their control paths, plus a __pbevent
 * field that names the event to raise. SiteHost is an xUnit class fixture, so one host and one set
 * of databases serve every test in SiteTests, and it is disposed after the last one. Each test
 * uses its own cookie container, so each one gets its own server session.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The site under nginx and fastcgi-mono-server4, started as the README starts it.
public class SiteHost : IDisposable
{
	public readonly string Url;
	readonly Process host;

	public SiteHost()
	{
		TestSite.NewDatabases();
		TestSite.AddReports();
		// Port 0 makes the OS pick a free port. The probe lets it go again so that start.sh can
		// bind it through PORT.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		// The path climbs from the test output folder to site/start.sh. RPT_DB_DIR sends the site
		// to the database folder that was just filled.
		var start = new ProcessStartInfo("bash", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../site/start.sh"))) { UseShellExecute = false };
		start.EnvironmentVariables["PORT"] = port.ToString();
		start.EnvironmentVariables["RPT_DB_DIR"] = Sybase.PowerBuilder.DB.PBSQL.DatabaseFolder;
		host = Process.Start(start);
		// Polls once a second for up to three minutes and returns on the first successful
		// response. A refused connection shows up from .Result as an AggregateException and is
		// ignored. If the process exits, or time runs out, the loop ends and the constructor
		// throws.
		for (var until = DateTime.Now.AddMinutes(3); DateTime.Now < until && !host.HasExited; Thread.Sleep(1000))
			try { using (var c = new HttpClient()) if (c.GetAsync(Url + "Default.aspx").Result.IsSuccessStatusCode) return; }
			catch (AggregateException) { }
		throw new Exception("the site did not start");
	}

	public HttpClient Browser(CookieContainer cookies)
	{
		// Passing the same container on each request keeps the ASP.NET session cookie, so the
		// requests share one server session.
		return new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = new Uri(Url) };
	}

	public void Dispose()
	{
		// Sends SIGTERM to the start.sh process, then waits up to 20 seconds for it to exit.
		Process.Start("kill", "-TERM " + host.Id).WaitForExit();
		host.WaitForExit(20000);
	}
}

public class SiteTests : IClassFixture<SiteHost>
{
	readonly SiteHost site;
	public SiteTests(SiteHost site) { this.site = site; }

	/// <summary>
	/// fields holds name and value pairs in turn, so it needs an even count. The response body is
	/// returned as a string.
	/// </summary>
	static string Post(HttpClient browser, string url, params string[] fields)
	{
		var form = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
		for (int i = 0; i < fields.Length; i += 2) form.Add(new System.Collections.Generic.KeyValuePair<string, string>(fields[i], fields[i + 1]));
		return browser.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	[Fact]
	public void LoginWindowInTheBrowserAsksForTheAccount()
	{
		var browser = site.Browser(new CookieContainer());
		string page = browser.GetStringAsync("Default.aspx").Result;
		Assert.Contains("<input type=\"text\" name=\"w.sle_gh\"", page);
		Assert.Contains("<input type=\"password\" name=\"w.sle_2\"", page);
		Assert.Contains(">Login</button>", page);
		Assert.Contains("<img src=\"ALTEVEL.bmp\"", page);

		// Posting the Login button's path with the c: prefix raises its click. With an empty
		// account, the page shows the prompt to enter one.
		page = Post(browser, "Default.aspx", "__pbevent", "c:w.cb_1", "w.sle_gh", "", "w.sle_2", "pw7");
		Assert.Contains("请输入账号!", page);
		Assert.Equal(HttpStatusCode.OK, browser.GetAsync("ALTEVEL.bmp").Result.StatusCode);
	}

	[Fact]
	public void UploadedFileLandsInTheUsersSessionFolder()
	{
		var cookies = new CookieContainer();
		var browser = site.Browser(cookies);
		// The first GET sets the session cookie. Its id names the folder under rpt-sessions where
		// the upload is stored.
		browser.GetStringAsync("Default.aspx").Wait();
		var upload = new MultipartFormDataContent();
		upload.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "upload.bin");
		Assert.Equal("1", browser.PostAsync("PBUploadFilePage.aspx", upload).Result.Content.ReadAsStringAsync().Result);
		string id = cookies.GetCookies(new Uri(site.Url))["ASP.NET_SessionId"].Value;
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "rpt-sessions", id, "upload.bin")));
	}

	[Fact]
	public void ReportRunInTheBrowserIsExportedThroughTheFilePage()
	{
		var browser = site.Browser(new CookieContainer());
		browser.GetStringAsync("Default.aspx").Wait();
		string page = Post(browser, "Default.aspx", "__pbevent", "c:w.cb_1", "w.sle_gh", "zhang", "w.sle_2", "pw7");
		Assert.Contains("ondblclick=\"pbRow('d:w.dw_rpt_list:1',1)\"><td>销售报表</td>", page);
		// The d: prefix with a row number double-clicks row 1 of the list and loads its parameter
		// form.
		page = Post(browser, "Default.aspx", "__pbevent", "d:w.dw_rpt_list:1");
		Assert.Contains("<td>02 开始日期</td><td><input type=\"text\" placeholder=\"yyyy-mm-dd\" name=\"w.tablist.page1.dw_1$since\"", page);
		// since and minimum are posted empty, so they take defaults and only the cust pattern
		// narrows the rows.
		page = Post(browser, "Default.aspx", "__pbevent", "c:w.tablist.page1.st_1", "w.tablist.page1.dw_1$cust", "%b%",
			"w.tablist.page1.dw_1$since", "", "w.tablist.page1.dw_1$minimum", "");
		Assert.Contains("<td>bob</td>", page);
		Assert.DoesNotContain("<td>ann</td>", page);
		page = Post(browser, "Default.aspx", "__pbevent", "c:w.tablist.page2.st_2");
		// st_2 exports the grid. The page then points at PBOpenFilePage, which serves a header
		// line and tab-separated rows.
		Assert.Contains("PBOpenFilePage.aspx?file=rptdata.xls", page);
		var file = browser.GetStreamAsync("PBOpenFilePage.aspx?file=rptdata.xls").Result;
		Assert.Equal("name\tamount\r\nbob\t12.5", new StreamReader(file).ReadToEnd());
	}
}
