/*
 * Runs a report window with a list of reports beside a two-page tab: page 1 holds the parameter
 * form and page 2 shows the result. Opening the window fills the list through the report server
 * connection. Double-clicking a list row builds the parameter form and the result layout from
 * stored syntax, caches both in that row, and preloads earlier parameter values. Clicking the run
 * text collects the visible parameters by the two-digit number at the start of each column label,
 * retrieves the result and writes the form and result into sysrpt_log. The window field gl_rptid
 * carries the chosen report id from the double-click to the run step, which depends on a
 * double-click having built the form first.
 */
using System;
using Sybase.PowerBuilder;
using Sybase.PowerBuilder.Web;
using Sybase.PowerBuilder.DB;
using Sybase.PowerBuilder.WinWebDataWindowCommon;
using Sybase.PowerBuilder.Interop;
using PBSystemFunctions = Sybase.PowerBuilder.PBSystemFunctions;
using PBWebFunctions = Sybase.PowerBuilder.Web.PBSystemFunctions;

[PBGroup("w_rpt_list", PBGroupType.PBWindow, "", "e:\\myfiles\\prirovik\\网络报表rpt\\rpt.pbl", null)]
[PBFieldInfoCollection(new object[] {"Width", 4654, typeof(PBInt), "Height", 2844, typeof(PBInt), "TitleBar", true, typeof(PBBoolean), "Title", "Rpt Center(报表中心)", typeof(PBString), "ControlMenu", true, typeof(PBBoolean), "MinBox", true, typeof(PBBoolean), "MaxBox", true, typeof(PBBoolean), "Resizable", true, typeof(PBBoolean), "BackColor", 16777215, typeof(PBLong), "Icon", "AppIcon!", typeof(PBString), "Center", true, typeof(PBBoolean)})]
public partial class c__w_rpt_list : PBWindow
{
	public c__w_rpt_list()
	{
		_init();
	}

	// The report list. Each row carries FID and three string columns that serve as a per-row
	// cache: "string" for exported parameter data, "string1" for the form syntax and "string2" for
	// the result syntax.
	[PBFieldInfoCollection(new object[] {"Y", 32, typeof(PBInt), "Width", 850, typeof(PBInt), "Height", 2524, typeof(PBInt), "TabOrder", 20, typeof(PBInt), "Title", "none", typeof(PBString), "DataObject", "dw_rpt_list", typeof(PBString), "LiveScroll", true, typeof(PBBoolean)})]
	public class c__dw_rpt_list : PBDataWindow
	{
		public c__dw_rpt_list()
		{
			_init();
		}

		// Builds both tab pages for the list's current row, taken from GetRow rather than from the
		// event arguments. It builds the form first, then fills it with values, then builds the
		// result layout. It always returns 0, including on early exits.
		[PBEventToken(PBEventTokens.pbm_dwnlbuttondblclk)]
		[PBEvent("doubleclicked")]
		public override PBLong doubleclicked(PBInt xpos, PBInt ypos, PBLong row, PBDWObject dwo)
		{
			// Local copy of the selected FID. It builds the result layout name, while gl_rptid
			// builds the form name and keys the queries.
			PBLong m_rptid = PBLong.DefaultValue;
			PBString m_querystring = PBString.DefaultValue;
			// Form syntax cached in the row's "string1". An empty value means the form has not
			// been built for this row yet and must be read from the server.
			PBString m_cachedform = PBString.DefaultValue;
			// Result syntax cached in the row's "string2". It follows the same
			// empty-means-not-cached rule as the form syntax.
			PBString m_cachedrpt = PBString.DefaultValue;
			PBString ls_errbuffer = PBString.DefaultValue;
			PBString m_syntaxname = PBString.DefaultValue;
			PBBlob m_rptsyntax = PBBlob.DefaultValue;
			PBBlob m_fcanshuSyntax = PBBlob.DefaultValue;
			// Parameter data saved by this user's latest run of this report, read from sysrpt_log
			// and used when the row's "string" column is empty.
			PBBlob m_fcanshuData = PBBlob.DefaultValue;
			PBDateTime ldt_date = PBDateTime.DefaultValue;
			// Reused by every select. Each call seeds a fresh array with the target variable, and
			// the value is cast back out of slot 0.
			IPBValue[] lv_result;
			PBRuntimeError runtimeError = null;
			// The try block clears both pages and switches to page 1 before anything is loaded, so
			// a failed load leaves empty pages rather than the previous report. Any PowerBuilder
			// runtime error ends in a message box and a return of 0.
			try
			{
				((c__w_rpt_list)Parent).tablist.page1.dw_1.Reset();
				((c__w_rpt_list)Parent).tablist.page2.dw_2.Reset();
				((c__w_rpt_list)Parent).tablist.SelectedTab = 1;
				// With an empty list, gl_rptid and m_rptid keep their earlier values. The names
				// built below then use whatever those values hold.
				if ((bool)(((c__w_rpt_list)Parent).dw_rpt_list.RowCount() != 0))
				{
					((c__w_rpt_list)Parent).gl_rptid = 0;
					// Both ids are zeroed before the read, so a failing GetItemNumber cannot leave
					// the id of a report selected earlier.
					m_rptid = 0;
					// Reads FID from the current row. For example, a row with FID 42 sets both
					// m_rptid and gl_rptid to 42.
					m_rptid = (PBLong)((c__w_rpt_list)Parent).dw_rpt_list.GetItemNumber(((c__w_rpt_list)Parent).dw_rpt_list.GetRow(), "FID");
					((c__w_rpt_list)Parent).gl_rptid = m_rptid;
					// The "string" column holds the form data that the run step writes back with
					// SetItem after each run. It takes priority over the logged data when the form
					// is refilled.
					m_querystring = ((c__w_rpt_list)Parent).dw_rpt_list.GetItemString(((c__w_rpt_list)Parent).dw_rpt_list.GetRow(), "string");
					m_cachedform = ((c__w_rpt_list)Parent).dw_rpt_list.GetItemString(((c__w_rpt_list)Parent).dw_rpt_list.GetRow(), "string1");
					// Null and "" both become "", which is the only value the later checks treat
					// as not cached.
					if ((bool)((m_cachedform == "") | PBSystemFunctions.IsNull(m_cachedform)))
					{
						m_cachedform = "";
					}
					// The cached result syntax gets the same null-to-empty normalisation, so the
					// result branch below only needs to test for "".
					m_cachedrpt = ((c__w_rpt_list)Parent).dw_rpt_list.GetItemString(((c__w_rpt_list)Parent).dw_rpt_list.GetRow(), "string2");
					if ((bool)((m_cachedrpt == "") | PBSystemFunctions.IsNull(m_cachedrpt)))
					{
						m_cachedrpt = "";
					}
				}
				// The form layout name is "rptcanshuform" plus the report id. For example, id 42
				// gives "rptcanshuform42".
				m_syntaxname = "rptcanshuform" + PBSystemFunctions.String(((c__w_rpt_list)Parent).gl_rptid);
				// The fixed prefix keeps the name from being empty, so in practice m_cachedform
				// picks the branch: an empty cache reads the syntax from the server, and a filled
				// cache uses it directly.
				if ((bool)((m_syntaxname != "") & !PBSystemFunctions.IsNull(m_syntaxname) & (m_cachedform == "")))
				{
					// Every server read here requires f_conn_rptserver to return 1. With any other
					// result dw_1 gets no layout from this call and the row cache is not written.
					if ((bool)(c__f_conn_rptserver.f_conn_rptserver() == 1))
					{
						lv_result = new IPBValue[] { m_fcanshuSyntax };
						// Reads RptSyntax2 from dwSysRpt for the dwsyntax row whose reportdwnumber
						// equals the form name and whose state is 1. The two tables are joined on
						// fid.
						PBSQL.SelectBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new DBStatement(new string[] { "selectblob t2.RptSyntax2  from dwsyntax t1,dwSysRpt t2 WHERE t1.fid = t2.fid and t1.reportdwnumber = ", "    and t1.state = 1 " }, new IPBValue[] { m_syntaxname }), new DBOutputVarInfo[] { new DBOutputVarInfo(false) }), new IPBValue[] { m_syntaxname }, lv_result, c__rpt.GetCurrentApplication().sqlca);
						m_fcanshuSyntax = (PBBlob)lv_result[0];
						lv_result = new IPBValue[] { ldt_date };
						// Finds this user's most recent rptdate for the report. That timestamp
						// then keys the next read, because each run logs one row per user, report
						// and timestamp.
						PBSQL.Select(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new DBStatement(new string[] { "select top 1 rptdate  from sysrpt_log where userid = ", " and fid = ", " order by rptdate desc " }, new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid }), new DBOutputVarInfo[] { new DBOutputVarInfo(false) }), new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid }, lv_result, new PBDataType[] { PBDataType.DATETIME }, c__rpt.GetCurrentApplication().sqlca);
						ldt_date = (PBDateTime)lv_result[0];
						lv_result = new IPBValue[] { m_fcanshuData };
						// Loads fcanshuData from the latest log row, which holds the form data
						// exported by the run step.
						PBSQL.SelectBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new DBStatement(new string[] { "selectblob fcanshuData  from sysrpt_log where userid = ", " and fid = ", " and rptdate = ", " " }, new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid, ldt_date }), new DBOutputVarInfo[] { new DBOutputVarInfo(false) }), new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid, ldt_date }, lv_result, c__rpt.GetCurrentApplication().sqlca);
						m_fcanshuData = (PBBlob)lv_result[0];
						PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						// A non-empty syntax is required. Otherwise dw_1 stays reset with no
						// columns and "string1" stays empty, so the next double-click tries the
						// server again.
						if ((bool)(PBSystemFunctions.Len(PBSystemFunctions.String(m_fcanshuSyntax)) != 0))
						{
							((c__w_rpt_list)Parent).tablist.page1.dw_1.Create(PBSystemFunctions.String(m_fcanshuSyntax), ref ls_errbuffer);
							// The form is bound to the shared sqlca only when f_connectdb_rpt
							// accepts the report id with 1. Either way the form is still filled
							// with values below.
							if ((bool)(c__f_connectdb_rpt.f_connectdb_rpt(((c__w_rpt_list)Parent).gl_rptid) == 1))
							{
								((c__w_rpt_list)Parent).tablist.page1.dw_1.SetTransObject(c__rpt.GetCurrentApplication().sqlca);
							}
							// Values are taken in this order: the row's "string" data, then the
							// logged fcanshuData, then a single blank row. Each path ends with at
							// least one row, because the run step reads its values from row 1.
							if ((bool)((m_querystring != "") & !PBSystemFunctions.IsNull(m_querystring)))
							{
								// A negative ImportString result means the data did not fit the
								// form. The form is then cleared to one blank row, so row 1 still
								// exists.
								if ((bool)(((c__w_rpt_list)Parent).tablist.page1.dw_1.ImportString(m_querystring) < 0))
								{
									((c__w_rpt_list)Parent).tablist.page1.dw_1.Reset();
									((c__w_rpt_list)Parent).tablist.page1.dw_1.InsertRow(0);
								}
								PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
							}
							else
							{
								// Falls back to the data saved by this user's latest logged run,
								// converted from the blob to a string.
								m_querystring = PBSystemFunctions.String(m_fcanshuData);
								if ((bool)((m_querystring != "") & !PBSystemFunctions.IsNull(m_querystring)))
								{
									if ((bool)(((c__w_rpt_list)Parent).tablist.page1.dw_1.ImportString(m_querystring) < 0))
									{
										((c__w_rpt_list)Parent).tablist.page1.dw_1.Reset();
										((c__w_rpt_list)Parent).tablist.page1.dw_1.InsertRow(0);
									}
									PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
								}
								else
								{
									((c__w_rpt_list)Parent).tablist.page1.dw_1.InsertRow(0);
									// After the form is filled, the row's "string1" is set to the
									// syntax blob. The next double-click on this row then takes
									// the cached branch.
									PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
								}
							}
							((c__w_rpt_list)Parent).dw_rpt_list.SetItem(((c__w_rpt_list)Parent).dw_rpt_list.GetRow(), "string1", (PBAny)m_fcanshuSyntax);
						}
					}
				}
				else
				{
					// Cached form path. Only the latest log entry's parameter data is read from
					// the server, and the layout itself comes from m_cachedform.
					if ((bool)(c__f_conn_rptserver.f_conn_rptserver() == 1))
					{
						lv_result = new IPBValue[] { ldt_date };
						PBSQL.Select(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new DBStatement(new string[] { "select top 1 rptdate  from sysrpt_log where userid = ", " and fid = ", " order by rptdate desc " }, new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid }), new DBOutputVarInfo[] { new DBOutputVarInfo(false) }), new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid }, lv_result, new PBDataType[] { PBDataType.DATETIME }, c__rpt.GetCurrentApplication().sqlca);
						ldt_date = (PBDateTime)lv_result[0];
						lv_result = new IPBValue[] { m_fcanshuData };
						PBSQL.SelectBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new DBStatement(new string[] { "selectblob fcanshuData  from sysrpt_log where userid = ", " and fid = ", " and rptdate = ", " " }, new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid, ldt_date }), new DBOutputVarInfo[] { new DBOutputVarInfo(false) }), new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent).gl_rptid, ldt_date }, lv_result, c__rpt.GetCurrentApplication().sqlca);
						m_fcanshuData = (PBBlob)lv_result[0];
						PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
					}
					// The form is built from the cached syntax only when it has content. Otherwise
					// dw_1 stays reset and no values are loaded.
					if ((bool)(PBSystemFunctions.Len(PBSystemFunctions.String(m_cachedform)) != 0))
					{
						((c__w_rpt_list)Parent).tablist.page1.dw_1.Create(PBSystemFunctions.String(m_cachedform), ref ls_errbuffer);
						// Binds the form to sqlca under the same rule as the server path: only
						// when f_connectdb_rpt returns 1.
						if ((bool)(c__f_connectdb_rpt.f_connectdb_rpt(((c__w_rpt_list)Parent).gl_rptid) == 1))
						{
							((c__w_rpt_list)Parent).tablist.page1.dw_1.SetTransObject(c__rpt.GetCurrentApplication().sqlca);
						}
						// The value order is the same as on the server path: row data, then logged
						// data, then one blank row.
						if ((bool)((m_querystring != "") & !PBSystemFunctions.IsNull(m_querystring)))
						{
							if ((bool)(((c__w_rpt_list)Parent).tablist.page1.dw_1.ImportString(m_querystring) < 0))
							{
								((c__w_rpt_list)Parent).tablist.page1.dw_1.Reset();
								((c__w_rpt_list)Parent).tablist.page1.dw_1.InsertRow(0);
							}
							PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						}
						else
						{
							// The logged data read just above is used only when the row's "string"
							// column is empty.
							m_querystring = PBSystemFunctions.String(m_fcanshuData);
							if ((bool)((m_querystring != "") & !PBSystemFunctions.IsNull(m_querystring)))
							{
								if ((bool)(((c__w_rpt_list)Parent).tablist.page1.dw_1.ImportString(m_querystring) < 0))
								{
									((c__w_rpt_list)Parent).tablist.page1.dw_1.Reset();
									((c__w_rpt_list)Parent).tablist.page1.dw_1.InsertRow(0);
								}
								PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
							}
							else
							{
								((c__w_rpt_list)Parent).tablist.page1.dw_1.InsertRow(0);
								PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
							}
						}
					}
				}
				// The result layout name is "rpt" plus the report id; for example, 42 gives
				// "rpt42". It uses m_rptid, which holds the same FID as gl_rptid.
				m_syntaxname = "rpt" + PBSystemFunctions.String(m_rptid);
				// The name check always passes because of the "rpt" prefix, so a non-null id and
				// an empty "string2" cache send control to the server read. Both branches end by
				// setting HTMLDW to 'yes' on dw_2 unless they return early.
				if ((bool)((m_syntaxname != "") & !PBSystemFunctions.IsNull(((c__w_rpt_list)Parent).gl_rptid) & (m_cachedrpt == "")))
				{
					// If the server connection fails, dw_2 gets no layout, but HTMLDW is still set
					// on it after this block.
					if ((bool)(c__f_conn_rptserver.f_conn_rptserver() == 1))
					{
						lv_result = new IPBValue[] { m_rptsyntax };
						// Uses the same dwsyntax and dwSysRpt query as the form, keyed by the
						// result layout name.
						PBSQL.SelectBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new DBStatement(new string[] { "selectblob t2.RptSyntax2  from dwsyntax t1,dwSysRpt t2 WHERE t1.fid = t2.fid and t1.reportdwnumber = ", "    and t1.state = 1 " }, new IPBValue[] { m_syntaxname }), new DBOutputVarInfo[] { new DBOutputVarInfo(false) }), new IPBValue[] { m_syntaxname }, lv_result, c__rpt.GetCurrentApplication().sqlca);
						m_rptsyntax = (PBBlob)lv_result[0];
						PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						// An empty result syntax ends the event with a message box and return 0.
						// That leaves dw_2 empty and the tab on page 1.
						if ((bool)(PBSystemFunctions.Len(PBSystemFunctions.String(m_rptsyntax)) != 0))
						{
							((c__w_rpt_list)Parent).tablist.page2.dw_2.Create(PBSystemFunctions.String(m_rptsyntax), ref ls_errbuffer);
							((c__w_rpt_list)Parent).dw_rpt_list.SetItem(((c__w_rpt_list)Parent).dw_rpt_list.GetRow(), "string2", (PBAny)m_rptsyntax);
						}
						else
						{
							// This message box and the one on the cached path are the only exits
							// before HTMLDW is set.
							PBWebFunctions.MessageBox("系统出错提示", "没有找到报表格式,请联系管理员!");
							return 0;
						}
						((c__w_rpt_list)Parent).dw_rpt_list.SetItem(((c__w_rpt_list)Parent).dw_rpt_list.GetRow(), "string2", (PBAny)m_rptsyntax);
					}
				}
				else
				{
					// The cached path has no server access, so an empty "string2" here also ends
					// with the same message.
					if ((bool)(PBSystemFunctions.Len(PBSystemFunctions.String(m_cachedrpt)) != 0))
					{
						((c__w_rpt_list)Parent).tablist.page2.dw_2.Create(PBSystemFunctions.String(m_cachedrpt), ref ls_errbuffer);
					}
					else
					{
						PBWebFunctions.MessageBox("系统出错提示", "没有找到报表格式,请联系管理员!");
						return 0;
					}
				}
				((c__w_rpt_list)Parent).tablist.page2.dw_2.Modify("DataWindow.HTMLDW = 'yes'");
			}
			catch (PBRuntimeErrorE e0)
			{
				// Takes the runtime error out of the wrapper exception so that its message can be
				// shown.
				runtimeError = e0.E;
				PBWebFunctions.MessageBox("系统出错提示", "请联系管理员,系统发生错误:" + runtimeError.GetMessage());
				return 0;
			}
			return 0;
		}

		// Applies the designer settings, attaches doubleclicked to DoubleClickedEvent and then
		// calls OnInitialUpdate. The DataObject names the list layout that open retrieves into.
		private void _init()
		{
			Y = 32;
			Width = 850;
			Height = 2524;
			TabOrder = 20;
			Title = "none";
			DataObject = "dw_rpt_list";
			LiveScroll = true;
			ID = "dw_rpt_list";
			DoubleClickedEvent += doubleclicked;
			OnInitialUpdate();
		}
	}

	[PBFieldInfoCollection(new object[] {"X", 864, typeof(PBInt), "Width", 3392, typeof(PBInt), "Height", 2560, typeof(PBInt), "TabOrder", 10, typeof(PBInt), "TextSize", -9, typeof(PBInt), "Weight", 400, typeof(PBInt), "FaceName", "Arial", typeof(PBString), "BackColor", 134217729, typeof(PBLong), "RaggedRight", true, typeof(PBBoolean), "FocusOnButtonDown", true, typeof(PBBoolean), "SelectedTab", 1, typeof(PBInt)})]
	public partial class c__tablist : PBTab
	{
		// Creates page 1 and then page 2 and puts them into the Control array as items 1 and 2.
		// That order is what makes SelectedTab 1 the parameter page and 2 the result page.
		[PBEvent("create")]
		public override void create()
		{
			page1 = (c__w_rpt_list.c__tablist.c__page1)base.CreateInstance(this, "c__page1");
			page2 = (c__w_rpt_list.c__tablist.c__page2)base.CreateInstance(this, "c__page2");
			Control.AssignFrom(new PBBoundedArray(typeof(PBUserObject), new PBArray.ArrayBounds(new [] {1, 2}, false), new PBUserObject[] {page1,
					page2}));
		}

		// Destroys both pages, which the tab created in its create event.
		[PBEvent("destroy")]
		public override void destroy()
		{
			((IPBSession)PBSession.CurrentSession).DestroyObject(page1);
			((IPBSession)PBSession.CurrentSession).DestroyObject(page2);
		}

		// Parameter page. Its dw_1 is rebuilt from syntax on each double-click.
		public c__page1 page1 = null;
		// Result page. Its dw_2 gets the report layout and the retrieved rows.
		public c__page2 page2 = null;

		public c__tablist()
		{
			_init();
		}

		[PBFieldInfoCollection(new object[] {"X", 18, typeof(PBInt), "Y", 108, typeof(PBInt), "Width", 3355, typeof(PBInt), "Height", 2436, typeof(PBInt), "BackColor", 16777215, typeof(PBLong), "Text", "报表参数", typeof(PBString), "TabBackColor", 15780518, typeof(PBLong), "PictureMaskColor", 536870912, typeof(PBLong)})]
		public partial class c__page1 : PBUserObject
		{
			// Creates the run text and the form DataWindow as controls 1 and 2 of the page.
			[PBEvent("create")]
			public override void create()
			{
				st_1 = (c__w_rpt_list.c__tablist.c__page1.c__st_1)base.CreateInstance(this, "c__st_1");
				dw_1 = (c__w_rpt_list.c__tablist.c__page1.c__dw_1)base.CreateInstance(this, "c__dw_1");
				Control.AssignFrom(new PBBoundedArray(typeof(PBDragObject), new PBArray.ArrayBounds(new [] {1, 2}, false), new PBDragObject[] {st_1,
						dw_1}));
			}

			[PBEvent("destroy")]
			public override void destroy()
			{
				((IPBSession)PBSession.CurrentSession).DestroyObject(st_1);
				((IPBSession)PBSession.CurrentSession).DestroyObject(dw_1);
			}

			// The static text that starts a run when clicked.
			public c__st_1 st_1 = null;
			// The parameter form. It has no DataObject of its own and gets its layout only from
			// Create in the list's doubleclicked.
			public c__dw_1 dw_1 = null;

			public c__page1()
			{
				_init();
			}

			[PBFieldInfoCollection(new object[] {"X", 96, typeof(PBInt), "Y", 40, typeof(PBInt), "Width", 608, typeof(PBInt), "Height", 68, typeof(PBInt), "TextSize", -8, typeof(PBInt), "Weight", 400, typeof(PBInt), "FaceName", "Arial", typeof(PBString), "TextColor", 33554432, typeof(PBLong), "BackColor", 16777215, typeof(PBLong), "Text", "执行->生成报表", typeof(PBString), "Border", true, typeof(PBBoolean), "FocusRectangle", false, typeof(PBBoolean)})]
			public class c__st_1 : PBStaticText
			{
				// Runs the report in three steps: collect one string per visible form column,
				// retrieve dw_2 with those strings in numbered order, then log the form and result
				// into sysrpt_log. Every path returns 0, and errors show a message after
				// PBSQL.Stop on sqlca.
				[PBEventToken(PBEventTokens.pbm_bnclicked)]
				[PBEvent("clicked")]
				public override PBLong clicked()
				{
					// Number of columns in the form, as reported by Describe.
					PBInt li_col = PBInt.DefaultValue;
					PBLong li_valuecol = PBLong.DefaultValue;
					// Position of the current parameter, read from the first two characters of its
					// column label.
					PBLong m_argno = PBLong.DefaultValue;
					// Holds the "#n.Name" Describe expression first and then the column's label
					// text.
					PBString ls_colname = PBString.DefaultValue;
					// Internal column name, used for GetItem calls and for the property Describe
					// calls.
					PBString ls_colengname = PBString.DefaultValue;
					PBString ls_coltype = PBString.DefaultValue;
					PBString m_value = PBString.DefaultValue;
					PBString ls_visible = PBString.DefaultValue;
					// Unbounded array of c__str_value holding id, type prefix and value, indexed
					// by parameter position.
					PBArray str_param = new PBUnboundedArray(typeof(c__str_value));
					// Starts at 0 and is the only input that picks the Retrieve arity below.
					PBLong li_paramcount = 0;
					PBString ls_typeprefix = PBString.DefaultValue;
					// Form data and result data, read after Retrieve. They are stored back into
					// the list row and into the log.
					PBString ls_formdata = PBString.DefaultValue;
					PBString ls_rptdata = PBString.DefaultValue;
					PBLong li_listrow = PBLong.DefaultValue;
					PBString ls_formsyntax = PBString.DefaultValue;
					PBString ls_rptsyntax = PBString.DefaultValue;
					PBLong ll_rows = PBLong.DefaultValue;
					// Server time that becomes the rptdate key of the new log row.
					PBDateTime ldt_tempdata = PBDateTime.DefaultValue;
					PBBlob ls_blob = PBBlob.DefaultValue;
					IPBValue[] lv_result;
					PBRuntimeError runtimeError = null;
					try
					{
						((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.AcceptText();
						((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Reset();
						// Stops quietly when the form object is not valid. By this point the
						// accepted edit and the reset of dw_2 have already happened.
						if ((bool)!PBSystemFunctions.IsValid(((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1))
						{
							return 0;
						}
						// Loops over columns 1 to the count, so a form with 5 columns makes 5
						// passes and a form without columns makes none.
						li_col = PBSystemFunctions.Integer(((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.Describe("datawindow.column.count"));
						for (li_valuecol = 1; (bool)(li_valuecol <= li_col); li_valuecol += 1)
						{
							// Builds a positional Describe expression, for example "#3.Name" for
							// column 3, which returns that column's internal name.
							ls_colname = "#" + PBSystemFunctions.String(li_valuecol) + ".Name";
							ls_colengname = ((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.Describe(ls_colname);
							// Reads the text of the "<name>_t" header object, whose first two
							// characters must give the parameter's position.
							ls_colname = ((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.Describe(ls_colengname + "_t.text");
							// Only columns whose visible property is "1" become parameters. Hidden
							// columns are neither checked nor counted.
							ls_visible = ((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.Describe(ls_colengname + ".visible");
							if ((bool)(ls_visible == "1"))
							{
								// The first two characters of the label give the position. For
								// example, "02" followed by the label text gives parameter 2.
								if ((bool)PBSystemFunctions.IsNumber(PBSystemFunctions.Left(ls_colname, 2)))
								{
									m_argno = PBSystemFunctions.Long(PBSystemFunctions.Left(ls_colname, 2));
								}
								else
								{
									// A label that does not start with a number stops the run
									// before any retrieve or log write, with dw_2 already reset.
									PBWebFunctions.MessageBox("系统提示", "参数命名不符合要求,前两位必须为参数顺序号!");
									m_argno = 0;
									return 0;
								}
								// The column type string, for example "char(20)" or "decimal(2)",
								// whose first two letters pick the branch below.
								ls_coltype = ((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.Describe(ls_colengname + ".coltype");
								// Only the first two letters of the column type decide the
								// handling: CH for char, DA for date and datetime, DE for decimal,
								// IN, LO, NU, RE and UL for int, long, number, real and ulong.
								ls_typeprefix = PBSystemFunctions.Upper(PBSystemFunctions.Left(ls_coltype, 2));
								if ((bool)(ls_typeprefix == "CH"))
								{
									// Text values come from row 1. An empty or null value becomes
									// "%".
									m_value = ((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.GetItemString(1, ls_colengname);
									if ((bool)((m_value == "") | PBSystemFunctions.IsNull(m_value)))
									{
										m_value = "%";
									}
								}
								else if ((bool)(ls_typeprefix == "DA"))
								{
									// Date and datetime values are formatted as yyyy/mm/dd. An
									// empty or null value becomes the fixed fallback below.
									m_value = PBSystemFunctions.String(((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.GetItemDateTime(1, ls_colengname), "yyyy/mm/dd");
									if ((bool)((m_value == "") | PBSystemFunctions.IsNull(m_value)))
									{
										m_value = "1900/01/01";
									}
								}
								else if ((bool)(ls_typeprefix == "DE" | ls_typeprefix == "IN" | ls_typeprefix == "LO" | ls_typeprefix == "NU" | ls_typeprefix == "RE" | ls_typeprefix == "UL"))
								{
									// Numeric types are converted to their string form. An empty
									// or null result becomes "0".
									m_value = PBSystemFunctions.String(((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.GetItemNumber(1, ls_colengname));
									if ((bool)((m_value == "") | PBSystemFunctions.IsNull(m_value)))
									{
										m_value = "0";
									}
								}
								// li_paramcount counts the visible parameters. A column of any
								// other type is still counted, but m_value keeps the value set for
								// the previous parameter.
								li_paramcount += 1;
								((c__str_value)str_param[str_param.Extend((int)m_argno)]).findexid = m_argno;
								((c__str_value)str_param[str_param.Extend((int)m_argno)]).valuetype = PBSystemFunctions.Upper(PBSystemFunctions.Left(ls_coltype, 2));
								((c__str_value)str_param[str_param.Extend((int)m_argno)]).value = m_value;
							}
						}
						// The result is retrieved only after f_connectdb_rpt accepts the report
						// id. Any other return ends the run with dw_2 empty and nothing logged.
						if ((bool)(c__f_connectdb_rpt.f_connectdb_rpt(((c__w_rpt_list)Parent.Parent.Parent).gl_rptid) == 1))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.SetTransObject(c__rpt.GetCurrentApplication().sqlca);
						}
						else
						{
							return 0;
						}
						// Exactly one of these branches matches, passing str_param[1] to
						// str_param[li_paramcount] as strings in position order, whatever the
						// column order. The label numbers must therefore cover 1 to the count with
						// no gaps. A count above 25 matches no branch, so nothing is retrieved.
						if ((bool)(li_paramcount == 0))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve();
						}
						// With one parameter, slot 1 must have been filled by a column numbered
						// 01.
						if ((bool)(li_paramcount == 1))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value);
						}
						if ((bool)(li_paramcount == 2))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value);
						}
						if ((bool)(li_paramcount == 3))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value);
						}
						if ((bool)(li_paramcount == 4))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value);
						}
						// Two columns with the same number overwrite one slot but both add to the
						// count, so the highest slot passed may never have been filled.
						if ((bool)(li_paramcount == 5))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value);
						}
						if ((bool)(li_paramcount == 6))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value);
						}
						if ((bool)(li_paramcount == 7))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value);
						}
						if ((bool)(li_paramcount == 8))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value);
						}
						if ((bool)(li_paramcount == 9))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value);
						}
						if ((bool)(li_paramcount == 10))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value);
						}
						if ((bool)(li_paramcount == 11))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value);
						}
						if ((bool)(li_paramcount == 12))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value);
						}
						if ((bool)(li_paramcount == 13))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value);
						}
						if ((bool)(li_paramcount == 14))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value);
						}
						if ((bool)(li_paramcount == 15))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value);
						}
						if ((bool)(li_paramcount == 16))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value);
						}
						if ((bool)(li_paramcount == 17))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value);
						}
						if ((bool)(li_paramcount == 18))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value);
						}
						if ((bool)(li_paramcount == 19))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value, ((c__str_value)str_param[19]).value);
						}
						if ((bool)(li_paramcount == 20))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value, ((c__str_value)str_param[19]).value, ((c__str_value)str_param[20]).value);
						}
						if ((bool)(li_paramcount == 21))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value, ((c__str_value)str_param[19]).value, ((c__str_value)str_param[20]).value, ((c__str_value)str_param[21]).value);
						}
						if ((bool)(li_paramcount == 22))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value, ((c__str_value)str_param[19]).value, ((c__str_value)str_param[20]).value, ((c__str_value)str_param[21]).value, ((c__str_value)str_param[22]).value);
						}
						if ((bool)(li_paramcount == 23))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value, ((c__str_value)str_param[19]).value, ((c__str_value)str_param[20]).value, ((c__str_value)str_param[21]).value, ((c__str_value)str_param[22]).value, ((c__str_value)str_param[23]).value);
						}
						if ((bool)(li_paramcount == 24))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value, ((c__str_value)str_param[19]).value, ((c__str_value)str_param[20]).value, ((c__str_value)str_param[21]).value, ((c__str_value)str_param[22]).value, ((c__str_value)str_param[23]).value, ((c__str_value)str_param[24]).value);
						}
						if ((bool)(li_paramcount == 25))
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Retrieve(((c__str_value)str_param[1]).value, ((c__str_value)str_param[2]).value, ((c__str_value)str_param[3]).value, ((c__str_value)str_param[4]).value, ((c__str_value)str_param[5]).value, ((c__str_value)str_param[6]).value, ((c__str_value)str_param[7]).value, ((c__str_value)str_param[8]).value, ((c__str_value)str_param[9]).value, ((c__str_value)str_param[10]).value, ((c__str_value)str_param[11]).value, ((c__str_value)str_param[12]).value, ((c__str_value)str_param[13]).value, ((c__str_value)str_param[14]).value, ((c__str_value)str_param[15]).value, ((c__str_value)str_param[16]).value, ((c__str_value)str_param[17]).value, ((c__str_value)str_param[18]).value, ((c__str_value)str_param[19]).value, ((c__str_value)str_param[20]).value, ((c__str_value)str_param[21]).value, ((c__str_value)str_param[22]).value, ((c__str_value)str_param[23]).value, ((c__str_value)str_param[24]).value, ((c__str_value)str_param[25]).value);
						}
						// DataWindow.Data returns the form's data as a string, which doubleclicked
						// later passes to ImportString to refill the form.
						ls_formdata = (PBString)((PBExtObject)((PBExtObject)((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.Object)["datawindow", PBBoolean.False].Value)["data", PBBoolean.True];
						// The retrieved result data, kept only for the rptshuData log column.
						ls_rptdata = (PBString)((PBExtObject)((PBExtObject)((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Object)["datawindow", PBBoolean.False].Value)["data", PBBoolean.True];
						// Searches rows 1 to RowCount for the current report. For example,
						// gl_rptid 42 gives the expression "fid=42", and Find returns 0 when no
						// row matches.
						li_listrow = ((c__w_rpt_list)Parent.Parent.Parent).dw_rpt_list.Find("fid=" + PBSystemFunctions.String(((c__w_rpt_list)Parent.Parent.Parent).gl_rptid), 1, ((c__w_rpt_list)Parent.Parent.Parent).dw_rpt_list.RowCount());
						// Writing the form data into "string" lets the next double-click on this
						// row refill the form without the log.
						if ((bool)(li_listrow != 0))
						{
							((c__w_rpt_list)Parent.Parent.Parent).dw_rpt_list.SetItem(li_listrow, "string", ls_formdata);
							// The syntax is read only when the row is found. Otherwise ls_formsyntax
							// and ls_rptsyntax stay at their defaults and are logged that way.
							ls_formsyntax = (PBString)((PBExtObject)((PBExtObject)((c__w_rpt_list)Parent.Parent.Parent).tablist.page1.dw_1.Object)["datawindow", PBBoolean.False].Value)["syntax", PBBoolean.True];
							// The result syntax comes from the layout that doubleclicked created
							// on dw_2.
							ls_rptsyntax = (PBString)((PBExtObject)((PBExtObject)((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.Object)["datawindow", PBBoolean.False].Value)["syntax", PBBoolean.True];
						}
						// Both branches show the result page whether or not rows came back. The
						// row count is read but not used further here.
						if ((bool)(((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.RowCount() != 0))
						{
							ll_rows = ((c__w_rpt_list)Parent.Parent.Parent).tablist.page2.dw_2.RowCount();
							((c__w_rpt_list)Parent.Parent.Parent).tablist.SelectedTab = 2;
							PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						}
						else
						{
							((c__w_rpt_list)Parent.Parent.Parent).tablist.SelectedTab = 2;
							PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						}
						// Logging needs the report server connection. When it returns anything
						// other than 1 the run is simply not logged.
						if ((bool)(c__f_conn_rptserver.f_conn_rptserver() == 1))
						{
							lv_result = new IPBValue[] { ldt_tempdata };
							// Uses one server timestamp as the rptdate key, so the insert and all
							// four blob updates address the same log row.
							PBSQL.Select(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new DBStatement(new string[] { "select top 1 getdate () from commondata " }, (IPBValue[])null), new DBOutputVarInfo[] { new DBOutputVarInfo(false) }), null, lv_result, new PBDataType[] { PBDataType.DATETIME }, c__rpt.GetCurrentApplication().sqlca);
							ldt_tempdata = (PBDateTime)lv_result[0];
							// Inserts the new log row with user id, report id and timestamp. The
							// four updates below fill its blob columns.
							PBSQL.Insert(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new string[] { "insert sysrpt_log (userid,fid,rptdate)   select ",
									",",
									",",
									" " }, new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }), new IPBValue[] { c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }, c__rpt.GetCurrentApplication().sqlca);
							// Nulls the blob before each assignment, so each update writes only
							// the string converted just before it.
							ls_blob.SetNull();
							ls_blob.AssignFrom(PBSystemFunctions.Blob(ls_formsyntax));
							// Stores the form syntax in fcanshuSyntax.
							PBSQL.UpdateBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new string[] { "updateblob sysrpt_log set fcanshuSyntax = ",
									" where userid = ",
									" and fid = ",
									" and rptdate = ",
									" " }, new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }), new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }, ls_blob, c__rpt.GetCurrentApplication().sqlca);
							ls_blob.SetNull();
							ls_blob.AssignFrom(PBSystemFunctions.Blob(ls_formdata));
							// Stores the form data in fcanshuData, which doubleclicked reads back
							// from the latest log row.
							PBSQL.UpdateBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new string[] { "updateblob sysrpt_log set fcanshuData = ",
									" where userid = ",
									" and fid = ",
									" and rptdate = ",
									" " }, new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }), new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }, ls_blob, c__rpt.GetCurrentApplication().sqlca);
							ls_blob.SetNull();
							ls_blob.AssignFrom(PBSystemFunctions.Blob(ls_rptsyntax));
							// Stores the result syntax in rptSyntax. It stays at its default when
							// the list row was not found.
							PBSQL.UpdateBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new string[] { "updateblob sysrpt_log set rptSyntax = ",
									" where userid = ",
									" and fid = ",
									" and rptdate = ",
									" " }, new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }), new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }, ls_blob, c__rpt.GetCurrentApplication().sqlca);
							ls_blob.SetNull();
							ls_blob.AssignFrom(PBSystemFunctions.Blob(ls_rptdata));
							// Stores the retrieved result data in rptshuData.
							PBSQL.UpdateBlob(((PBSessionBase)PBSession.CurrentSession).RTThis, new DBStatement(new string[] { "updateblob sysrpt_log set rptshuData = ",
									" where userid = ",
									" and fid = ",
									" and rptdate = ",
									" " }, new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }), new IPBValue[] { ls_blob, c__rpt.GetCurrentApplication().gs_userid, ((c__w_rpt_list)Parent.Parent.Parent).gl_rptid, ldt_tempdata }, ls_blob, c__rpt.GetCurrentApplication().sqlca);
							PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						}
					}
					catch (PBRuntimeErrorE e0)
					{
						// On a runtime error, sqlca is stopped first and the message is shown
						// after it.
						runtimeError = e0.E;
						PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						PBWebFunctions.MessageBox("系统提示", "系统发生错误!" + runtimeError.GetMessage());
					}
					return 0;
				}

				// Applies the designer settings and attaches clicked to ClickedEvent before
				// OnInitialUpdate.
				private void _init()
				{
					X = 96;
					Y = 40;
					Width = 608;
					Height = 68;
					TextSize = -8;
					Weight = 400;
					FontCharSet = PBFontCharSet.Ansi;
					FontPitch = PBFontPitch.Variable;
					FontFamily = PBFontFamily.Swiss;
					FaceName = "Arial";
					TextColor = 33554432;
					BackColor = 16777215;
					Text = "执行->生成报表";
					Alignment = PBAlignment.Center;
					Border = true;
					FocusRectangle = false;
					ID = "st_1";
					ClickedEvent += clicked;
					OnInitialUpdate();
				}

				public c__st_1()
				{
					_init();
				}
			}

			// Form DataWindow with no DataObject. The resize event stretches it to the tab width
			// minus twice its X.
			[PBFieldInfoCollection(new object[] {"X", 32, typeof(PBInt), "Y", 152, typeof(PBInt), "Width", 2921, typeof(PBInt), "Height", 1924, typeof(PBInt), "TabOrder", 30, typeof(PBInt), "Title", "none", typeof(PBString), "Border", false, typeof(PBBoolean), "LiveScroll", true, typeof(PBBoolean)})]
			public class c__dw_1 : PBDataWindow
			{
				private void _init()
				{
					X = 32;
					Y = 152;
					Width = 2921;
					Height = 1924;
					TabOrder = 30;
					Title = "none";
					Border = false;
					LiveScroll = true;
					ID = "dw_1";
					OnInitialUpdate();
				}

				public c__dw_1()
				{
					_init();
				}
			}
		}

		[PBFieldInfoCollection(new object[] {"X", 18, typeof(PBInt), "Y", 108, typeof(PBInt), "Width", 3355, typeof(PBInt), "Height", 2436, typeof(PBInt), "BackColor", 16777215, typeof(PBLong), "Text", "报表结果", typeof(PBString), "TabTextColor", 33554432, typeof(PBLong), "TabBackColor", 12639424, typeof(PBLong), "PictureMaskColor", 536870912, typeof(PBLong)})]
		public partial class c__page2 : PBUserObject
		{
			// Creates the print text, the export text and the result DataWindow as controls 1 to
			// 3.
			[PBEvent("create")]
			public override void create()
			{
				st_3 = (c__w_rpt_list.c__tablist.c__page2.c__st_3)base.CreateInstance(this, "c__st_3");
				st_2 = (c__w_rpt_list.c__tablist.c__page2.c__st_2)base.CreateInstance(this, "c__st_2");
				dw_2 = (c__w_rpt_list.c__tablist.c__page2.c__dw_2)base.CreateInstance(this, "c__dw_2");
				Control.AssignFrom(new PBBoundedArray(typeof(PBDragObject), new PBArray.ArrayBounds(new [] {1, 3}, false), new PBDragObject[] {st_3,
						st_2,
						dw_2}));
			}

			[PBEvent("destroy")]
			public override void destroy()
			{
				((IPBSession)PBSession.CurrentSession).DestroyObject(st_3);
				((IPBSession)PBSession.CurrentSession).DestroyObject(st_2);
				((IPBSession)PBSession.CurrentSession).DestroyObject(dw_2);
			}

			public c__st_3 st_3 = null;
			public c__st_2 st_2 = null;
			public c__dw_2 dw_2 = null;

			public c__page2()
			{
				_init();
			}

			[PBFieldInfoCollection(new object[] {"X", 439, typeof(PBInt), "Y", 40, typeof(PBInt), "Width", 343, typeof(PBInt), "Height", 68, typeof(PBInt), "TextSize", -8, typeof(PBInt), "Weight", 400, typeof(PBInt), "FaceName", "Arial", typeof(PBString), "TextColor", 33554432, typeof(PBLong), "BackColor", 16777215, typeof(PBLong), "Text", "打印", typeof(PBString), "Border", true, typeof(PBBoolean), "FocusRectangle", false, typeof(PBBoolean)})]
			public class c__st_3 : PBStaticText
			{
				// Sets the paper size and orientation properties on dw_2 and then prints it. Both
				// settings stay on dw_2 afterwards.
				[PBEventToken(PBEventTokens.pbm_bnclicked)]
				[PBEvent("clicked")]
				public override PBLong clicked()
				{
					((c__w_rpt_list.c__tablist.c__page2)Parent).dw_2.Modify("DataWindow.print.paper.size = 9");
					((c__w_rpt_list.c__tablist.c__page2)Parent).dw_2.Modify("DataWindow.print.orientation=1");
					((c__w_rpt_list.c__tablist.c__page2)Parent).dw_2.Print(true, true);
					return 0;
				}

				private void _init()
				{
					X = 439;
					Y = 40;
					Width = 343;
					Height = 68;
					TextSize = -8;
					Weight = 400;
					FontCharSet = PBFontCharSet.Ansi;
					FontPitch = PBFontPitch.Variable;
					FontFamily = PBFontFamily.Swiss;
					FaceName = "Arial";
					TextColor = 33554432;
					BackColor = 16777215;
					Text = "打印";
					Alignment = PBAlignment.Center;
					Border = true;
					FocusRectangle = false;
					ID = "st_3";
					ClickedEvent += clicked;
					OnInitialUpdate();
				}

				public c__st_3()
				{
					_init();
				}
			}

			[PBFieldInfoCollection(new object[] {"X", 27, typeof(PBInt), "Y", 40, typeof(PBInt), "Width", 389, typeof(PBInt), "Height", 68, typeof(PBInt), "TextSize", -8, typeof(PBInt), "Weight", 400, typeof(PBInt), "FaceName", "Arial", typeof(PBString), "TextColor", 33554432, typeof(PBLong), "BackColor", 16777215, typeof(PBLong), "Text", "导出EXECL", typeof(PBString), "Border", true, typeof(PBBoolean), "FocusRectangle", false, typeof(PBBoolean)})]
			public class c__st_2 : PBStaticText
			{
				// Saves dw_2 as an Excel file named "rptdata.xls", with headings since the third
				// argument is true, and then passes that file to DownloadFile.
				[PBEventToken(PBEventTokens.pbm_bnclicked)]
				[PBEvent("clicked")]
				public override PBLong clicked()
				{
					((c__w_rpt_list.c__tablist.c__page2)Parent).dw_2.SaveAs("rptdata.xls", new PBSaveAsTypeValue(PBSaveAsType.EXCEL), true);
					PBWebFunctions.DownloadFile("rptdata.xls", false);
					return 0;
				}

				private void _init()
				{
					X = 27;
					Y = 40;
					Width = 389;
					Height = 68;
					TextSize = -8;
					Weight = 400;
					FontCharSet = PBFontCharSet.Ansi;
					FontPitch = PBFontPitch.Variable;
					FontFamily = PBFontFamily.Swiss;
					FaceName = "Arial";
					TextColor = 33554432;
					BackColor = 16777215;
					Text = "导出EXECL";
					Alignment = PBAlignment.Center;
					Border = true;
					FocusRectangle = false;
					ID = "st_2";
					ClickedEvent += clicked;
					OnInitialUpdate();
				}

				public c__st_2()
				{
					_init();
				}
			}

			// Result DataWindow with horizontal scroll and split scrolling. Its layout comes from
			// Create in doubleclicked, followed by the HTMLDW modify.
			[PBFieldInfoCollection(new object[] {"X", 14, typeof(PBInt), "Y", 124, typeof(PBInt), "Width", 2926, typeof(PBInt), "Height", 2292, typeof(PBInt), "TabOrder", 40, typeof(PBInt), "Title", "none", typeof(PBString), "HScrollBar", true, typeof(PBBoolean), "Border", false, typeof(PBBoolean), "HSplitScroll", true, typeof(PBBoolean), "LiveScroll", true, typeof(PBBoolean)})]
			public class c__dw_2 : PBDataWindow
			{
				private void _init()
				{
					X = 14;
					Y = 124;
					Width = 2926;
					Height = 2292;
					TabOrder = 40;
					Title = "none";
					HScrollBar = true;
					Border = false;
					HSplitScroll = true;
					LiveScroll = true;
					ID = "dw_2";
					OnInitialUpdate();
				}

				public c__dw_2()
				{
					_init();
				}
			}
		}
	}

	// Destroys the list and the tab, which create made.
	[PBEvent("destroy")]
	public override void destroy()
	{
		((IPBSession)PBSession.CurrentSession).DestroyObject(dw_rpt_list);
		((IPBSession)PBSession.CurrentSession).DestroyObject(tablist);
	}

	// Creates the list and then the tab as controls 1 and 2 of the window.
	[PBEvent("create")]
	public override void create()
	{
		dw_rpt_list = (c__w_rpt_list.c__dw_rpt_list)base.CreateInstance(this, "c__dw_rpt_list");
		tablist = (c__w_rpt_list.c__tablist)base.CreateInstance(this, "c__tablist");
		Control.AssignFrom(new PBBoundedArray(typeof(PBDragObject), new PBArray.ArrayBounds(new [] {1, 2}, false), new PBDragObject[] {dw_rpt_list,
				tablist}));
	}

	// Makes the tab fill the workspace to the right of its X, leaving 8 units at the bottom, and
	// gives the list the same top and height. Each DataWindow keeps equal side margins: with a tab
	// width of 3392 and dw_1 at X 32, dw_1 becomes 3328 wide.
	[PBEvent("resize")]
	[PBEventToken(PBEventTokens.pbm_size)]
	public override PBLong resize(PBULong sizetype, PBInt newwidth, PBInt newheight)
	{
		tablist.Width = WorkSpaceWidth() - tablist.X;
		tablist.Height = WorkSpaceHeight() - tablist.Y - 8;
		dw_rpt_list.Y = tablist.Y;
		dw_rpt_list.Height = tablist.Height;
		tablist.page1.dw_1.Width = tablist.Width - tablist.page1.dw_1.X * 2;
		// dw_1 leaves 50 units below it and dw_2 leaves 150 units below it, measured from each
		// control's Y inside the tab.
		tablist.page1.dw_1.Height = tablist.Height - tablist.page1.dw_1.Y - 50;
		tablist.page2.dw_2.Width = tablist.Width - tablist.page2.dw_2.X * 2;
		tablist.page2.dw_2.Height = tablist.Height - tablist.page2.dw_2.Y - 150;
		return 0;
	}

	// Fills the report list when the window opens, but only if f_conn_rptserver returns 1.
	// Otherwise the list stays empty and no message is shown.
	[PBEvent("open")]
	[PBEventToken(PBEventTokens.pbm_open)]
	public override PBLong open()
	{
		PBRuntimeError runtimeError = null;
		try
		{
			if ((bool)(c__f_conn_rptserver.f_conn_rptserver() == 1))
			{
				dw_rpt_list.SetTransObject(c__rpt.GetCurrentApplication().sqlca);
				// The comparison ignores case. The two fixed user ids retrieve with "%", and every
				// other user retrieves with their own id.
				if ((bool)(PBSystemFunctions.Upper(c__rpt.GetCurrentApplication().gs_userid) != PBSystemFunctions.Upper("jdoe") & PBSystemFunctions.Upper(c__rpt.GetCurrentApplication().gs_userid) != PBSystemFunctions.Upper("msmith")))
				{
					dw_rpt_list.Retrieve(c__rpt.GetCurrentApplication().gs_userid);
				}
				else
				{
					dw_rpt_list.Retrieve("%");
				}
				// Stops sqlca after the retrieve. The doubleclicked and clicked events then open
				// their own connections as they need them.
				PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
			}
		}
		catch (PBRuntimeErrorE e0)
		{
			runtimeError = e0.E;
			// On error, sqlca is stopped before the message box appears.
			PBSQL.Stop(((PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
			PBWebFunctions.MessageBox("error系统提示", "请联系管理员,系统发生错误:" + runtimeError.GetMessage());
			return 0;
		}
		return 0;
	}

	// Created in create and destroyed in destroy. The resize event also uses both to lay out the
	// window.
	public c__dw_rpt_list dw_rpt_list = null;
	public c__tablist tablist = null;
	// Id of the report last loaded by doubleclicked. The run step reads it to connect, to find the
	// list row and to key the log rows.
	[PBVariable(VariableTypeKind.Instance, "gl_rptid", null, "w_rpt_list", null, null, PBModifier.Public, "")]
	public PBLong gl_rptid = PBLong.DefaultValue;
}
