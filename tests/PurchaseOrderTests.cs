/*
 * Tests the purchase-order report window c__w_altevel_rpt_po1 against seven seeded orders. Each
 * test opens the window through the runtime and may change the company and type drop-downs and the
 * two date pickers. It then clicks cb_1 to query and reads dw_1's pono column back in row order.
 * The last test also clicks cb_3 and cb_2, which write an .xls and an .html file into the session
 * folder and name that file as PendingFile.
 */
using System.IO;
using System.Linq;
using rpt;
using Sybase.PowerBuilder.Web;
using PBSystemFunctions = Sybase.PowerBuilder.Web.PBSystemFunctions;
using Xunit;

public class PurchaseOrderTests
{
	public PurchaseOrderTests()
	{
		TestSite.NewDatabases();
		// P3 differs from P1 only in its date, and P7 stores ALTEVEL itself as the code. So the
		// default query returning just P1 and P2 shows that ALTEVEL is matched as 03 and that the
		// default dates take 2009-12-07 but not 2009-12-08.
		TestSite.Exec("account", "insert into purchase_order values ('P1', '03', 'PO', '2009-12-07', 'Acme', 100),"
			+ " ('P2', '03', 'NPO', '2009-12-07', 'Bolt', 50), ('P3', '03', 'PO', '2009-12-08', 'Acme', 70), ('P7', 'ALTEVEL', 'PO', '2009-12-07', 'Raw', 1),"
			+ " ('P4', 'SAP', 'NPO', '2009-06-01', 'Core', 20), ('P5', 'SAP', 'PO', '2009-07-01', 'Core', 30), ('P6', 'SAP', 'XX', '2009-07-01', 'Dyn', 40)");
	}

	// The program has no way to this window; the test opens it through the runtime.
	static c__w_altevel_rpt_po1 Open()
	{
		TestSite.Start();
		PBSystemFunctions.Open<c__w_altevel_rpt_po1>(ref c__rpt.GetCurrentApplication().w_altevel_rpt_po1);
		return (c__w_altevel_rpt_po1)PBSession.CurrentSession.ActiveWindow;
	}

	static string[] Orders(c__w_altevel_rpt_po1 w)
	{
		// RowCount gives a PBLong, cast to long and then int for the range. Rows are numbered from
		// 1, so two rows read rows 1 and 2.
		return Enumerable.Range(1, (int)(long)w.dw_1.RowCount()).Select(r => (string)w.dw_1.GetItemString(r, "pono")).ToArray();
	}

	[Fact]
	public void QueryWithTheDefaultsAsksForAltevelCode03OfEveryType()
	{
		var w = Open();
		Assert.Equal("ALTEVEL", (string)w.ddlb_1.Text);
		Assert.Equal("ALL", (string)w.ddlb_2.Text);
		w.cb_1.RaiseClicked();
		Assert.Equal(new[] { "P1", "P2" }, Orders(w));
	}

	[Fact]
	public void QueryWithAnotherCompanyAndTypeMatchesThatTypeAlone()
	{
		var w = Open();
		w.ddlb_1.Text = "SAP";
		w.ddlb_2.Text = "PO";
		w.dp_1.Value = PBSystemFunctions.Date("2009-01-01");
		w.dp_2.Value = PBSystemFunctions.Date("2009-12-31");
		w.cb_1.RaiseClicked();
		// Of SAP's orders, P4 has type NPO and P6 has type XX, so only P5 matches PO in 2009.
		Assert.Equal(new[] { "P5" }, Orders(w));
	}

	[Fact]
	public void SaveAndPrintWriteTheirFiles()
	{
		var w = Open();
		w.cb_1.RaiseClicked();
		var session = PBSession.CurrentSession;
		w.cb_3.RaiseClicked();
		Assert.Equal("dw_altevel_rpt_po1.xls", session.PendingFile);
		// The .xls file is tab-separated text: a header of column names, then one line per row,
		// with the date written without a time.
		Assert.Equal(new[] { "pono\tpotype\tpodate\tsupplier\tamount", "P1\tPO\t2009-12-07\tAcme\t100", "P2\tNPO\t2009-12-07\tBolt\t50" },
			File.ReadAllLines(Path.Combine(session.Folder, "dw_altevel_rpt_po1.xls")));
		w.cb_2.RaiseClicked();
		Assert.Equal("print_dw_1.html", session.PendingFile);
		Assert.Contains("<td>P2</td><td>NPO</td><td>2009-12-07</td><td>Bolt</td><td>50</td>", File.ReadAllText(Path.Combine(session.Folder, "print_dw_1.html")));
	}
}
