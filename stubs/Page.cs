// Stand-in of the runtime's ASP.NET page classes: the main page renders the user's active window
// as HTML and turns posted values and clicks into the window's events; the file pages stream and
// receive files of the user's session folder. Not the real runtime.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Sybase.PowerBuilder.Web;

namespace Sybase.PowerBuilder.WinWebForm
{
	public class PBMainPage : Page
	{
		internal const string SessionKey = "pbsession";

		protected virtual PBSession CreateSession() { return null; }
		protected virtual bool IsAjaxPage() { return false; }
		public virtual PlaceHolder GetPlaceHolder() { return null; }
		public virtual UpdatePanel GetTopUpdatePanel() { return null; }

		// The user's session, created on his first request.
		internal static PBSession UserSession(HttpContext context, Func<PBSession> create)
		{
			var session = context.Session[SessionKey] as PBSession;
			if ((session == null || session.Ended) && create != null)
			{
				session = create();
				session.Folder = Path.Combine(Path.GetTempPath(), "rpt-sessions", context.Session.SessionID);
				context.Session[SessionKey] = session;
			}
			PBSessionBase.Current = session;
			return session;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var session = UserSession(Context, CreateSession);
			string ev = Request.Form["__pbevent"];
			if (Request.HttpMethod != "POST" || string.IsNullOrEmpty(ev) || session.ActiveWindow == null) return;
			var controls = Walk(session.ActiveWindow, "").ToList();
			foreach (var c in controls) Post(c.Item1, c.Item2);
			var parts = ev.Split(':');
			var target = controls.FirstOrDefault(c => c.Item2 == parts[1])?.Item1;
			long n = parts.Length > 2 ? long.Parse(parts[2], CultureInfo.InvariantCulture) : 0;
			if (target == null) return;
			switch (parts[0])
			{
				case "c": target.RaiseClicked(); break;
				case "t": ((PBTab)target).SelectedTab = (int)n; break;
				case "r": ((PBDataWindow)target).SetRow(n); break;
				case "d": ((PBDataWindow)target).RaiseDoubleClicked(n); break;
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			var session = PBSession.CurrentSession;
			var html = new StringBuilder("<input type=\"hidden\" id=\"__pbevent\" name=\"__pbevent\" value=\"\" />");
			var panel = IsAjaxPage() ? GetTopUpdatePanel() : null;
			string post = panel != null ? ClientScript.GetPostBackEventReference(panel, "") : "document.forms[0].submit()";
			// A row's click waits a moment, so that a double-click is not cut short by its redraw.
			html.Append("<script>function pbEvent(e){document.getElementById('__pbevent').value=e;").Append(post).Append(";}")
				.Append("var pbTimer;function pbRow(e,d){clearTimeout(pbTimer);if(d)pbEvent(e);else pbTimer=setTimeout(function(){pbEvent(e);},300);}</script>");
			foreach (var m in session.Messages)
				html.AppendFormat("<div class=\"pbmessage\" style=\"border:1px solid #888;padding:4px;margin:4px\"><b>{0}</b> {1}</div>", Enc(m.Key), Enc(m.Value));
			session.Messages.Clear();
			if (session.PendingFile != null)
			{
				string url = "PBOpenFilePage.aspx?file=" + HttpUtility.UrlEncode(session.PendingFile);
				html.AppendFormat("<div class=\"pbmessage\"><a href=\"{0}\" target=\"_blank\">{1}</a></div>", url, Enc(session.PendingFile));
				string script = "window.open('" + url + "');";
				if (panel != null) ScriptManager.RegisterStartupScript(panel, GetType(), "pbfile", script, true);
				else ClientScript.RegisterStartupScript(GetType(), "pbfile", script, true);
				session.PendingFile = null;
			}
			if (session.Ended) Session.Remove(SessionKey);
			else if (session.ActiveWindow != null) Render(html, session.ActiveWindow, "w");
			GetPlaceHolder().Controls.Add(new LiteralControl(html.ToString()));
		}

		// Every control of the window with its path ("w.tablist.page1.dw_1").
		static System.Collections.Generic.IEnumerable<Tuple<PBDragObject, string>> Walk(PBDragObject o, string parent)
		{
			string path = parent.Length == 0 ? "w" : parent + "." + o.ID;
			yield return Tuple.Create(o, path);
			foreach (var c in o.Children)
				foreach (var d in Walk(c, path)) yield return d;
		}

		// Posted values reach the controls before the event runs.
		void Post(PBDragObject c, string path)
		{
			string v = Request.Form[path];
			if (c is PBDataWindow dw && dw.Syntax != null && IsForm(dw) && dw.Rows.Count > 0)
				foreach (var col in dw.Syntax.Columns)
				{
					string cv = Request.Form[path + "$" + col.Name];
					if (cv != null) dw.SetItem(1, col.Name, new PBString(cv));
				}
			if (v == null) return;
			if (c is PBSingleLineEdit || c is PBDropDownListBox) c.Text = v;
			else if (c is PBDatePicker dp) dp.Value = PBDateTime.Parse(v);
		}

		// A DataWindow with editable columns is a form; any other is a grid.
		static bool IsForm(PBDataWindow dw)
		{
			return dw.Syntax.Columns.Any(c => { int t; int.TryParse(dw.Syntax.Object(c.Name)?["tabsequence"], out t); return t > 0 && t < 32766; });
		}

		static string Enc(string s) { return HttpUtility.HtmlEncode(s ?? ""); }
		static int Px(PBInt units) { return (int)units / 4; }

		static string Box(PBDragObject c, bool window)
		{
			return string.Format(CultureInfo.InvariantCulture, "position:{0};left:{1}px;top:{2}px;width:{3}px;height:{4}px;font-family:{5};",
				window ? "relative" : "absolute", window ? 0 : Px(c.X), window ? 0 : Px(c.Y), Px(c.Width), Px(c.Height), Enc((string)c.FaceName));
		}

		void Render(StringBuilder h, PBDragObject c, string path)
		{
			string id = Enc(path), style = Box(c, c is PBWindow), click = c.HasClicked ? " onclick=\"pbEvent('c:" + id + "')\"" : "";
			if (c is PBWindow w)
			{
				h.AppendFormat("<div class=\"pbwindow\" style=\"{0}border:1px solid #888\"><div class=\"pbtitle\" style=\"background:#ddd\">{1}</div><div style=\"position:relative\">", style, Enc((string)w.Title));
				// The first control of the list lies in front, so it is drawn last.
				foreach (var child in c.Children.Reverse()) Render(h, child, path + "." + child.ID);
				h.Append("</div></div>");
			}
			else if (c is PBSingleLineEdit sle)
				h.AppendFormat("<input type=\"{0}\" name=\"{1}\" value=\"{2}\" style=\"{3}\"{4} />", (bool)sle.Password ? "password" : "text", id, Enc((string)c.Text), style,
					PBSession.CurrentSession.Focus == c ? " autofocus=\"autofocus\"" : "");
			else if (c is PBCommandButton)
				h.AppendFormat("<button type=\"button\" name=\"{0}\" style=\"{1}\"{2}>{3}</button>", id, style, click, Enc((string)c.Text));
			else if (c is PBStaticText)
				h.AppendFormat("<span id=\"{0}\" style=\"{1}{2}\"{3}>{4}</span>", id, style, click.Length > 0 ? "cursor:pointer;border:1px solid #888;" : "", click, Enc((string)c.Text));
			else if (c is PBPicture p)
				h.AppendFormat("<img src=\"{0}\" style=\"{1}\" alt=\"\" />", Enc((string)p.PictureName), style);
			else if (c is PBDropDownListBox dd)
				h.AppendFormat("<select name=\"{0}\" style=\"{1}height:auto\">{2}</select>", id, style, string.Concat(dd.Item.Items.Select(i => string.Format("<option{0}>{1}</option>",
					(string)(PBString)i == (string)c.Text ? " selected=\"selected\"" : "", Enc((string)(PBString)i)))));
			else if (c is PBDatePicker dp)
				h.AppendFormat("<input type=\"text\" placeholder=\"yyyy-mm-dd\" name=\"{0}\" value=\"{1}\" style=\"{2}\" />", id, ((DateTime?)dp.Value.Value)?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), style);
			else if (c is PBTab tab)
			{
				h.AppendFormat("<div id=\"{0}\" style=\"{1}\"><div>", id, style);
				var pages = c.Children.ToList();
				for (int i = 0; i < pages.Count; i++)
					h.AppendFormat("<span style=\"cursor:pointer;padding:2px 8px;border:1px solid #888;{0}\" onclick=\"pbEvent('t:{1}:{2}')\">{3}</span>",
						i + 1 == (int)tab.SelectedTab ? "font-weight:bold;background:#eef" : "", id, i + 1, Enc((string)pages[i].Text));
				h.Append("</div>");
				if ((int)tab.SelectedTab >= 1 && (int)tab.SelectedTab <= pages.Count)
				{
					var page = pages[(int)tab.SelectedTab - 1];
					h.Append("<div style=\"position:relative\">");
					foreach (var child in page.Children.Reverse()) Render(h, child, path + "." + page.ID + "." + child.ID);
					h.Append("</div>");
				}
				h.Append("</div>");
			}
			else if (c is PBDataWindow dw)
			{
				h.AppendFormat("<div id=\"{0}\" style=\"{1}overflow:auto;border:1px solid #ccc\">", id, style);
				if (dw.Syntax != null && IsForm(dw)) RenderForm(h, dw, id);
				else if (dw.Syntax != null) RenderGrid(h, dw, id);
				h.Append("</div>");
			}
		}

		static void RenderGrid(StringBuilder h, PBDataWindow dw, string id)
		{
			var cols = dw.Shown().ToList();
			h.Append("<table class=\"pbgrid\" style=\"border-collapse:collapse\"><tr>");
			foreach (var c in cols) h.AppendFormat("<th>{0}</th>", Enc(dw.Header(c)));
			h.Append("</tr>");
			for (int r = 1; r <= dw.Rows.Count; r++)
			{
				h.AppendFormat("<tr style=\"cursor:pointer;{0}\" onclick=\"pbRow('r:{1}:{2}',0)\" ondblclick=\"pbRow('d:{1}:{2}',1)\">",
					r == (long)dw.GetRow() ? "background:#cde" : "", id, r);
				foreach (var c in cols) h.AppendFormat("<td>{0}</td>", Enc((string)dw.GetItemString(r, c.Name)));
				h.Append("</tr>");
			}
			h.Append("</table>");
		}

		static void RenderForm(StringBuilder h, PBDataWindow dw, string id)
		{
			h.Append("<table class=\"pbform\">");
			foreach (var c in dw.Shown())
			{
				string value = dw.Rows.Count > 0 ? (string)dw.GetItemString(1, c.Name) : "";
				if (c.IsDate && value != null && value.Length > 10) value = value.Substring(0, 10);
				h.AppendFormat("<tr><td>{0}</td><td><input type=\"text\"{1} name=\"{2}${3}\" value=\"{4}\" /></td></tr>",
					Enc(dw.Header(c)), c.IsDate ? " placeholder=\"yyyy-mm-dd\"" : "", id, Enc(c.Name), Enc(value));
			}
			h.Append("</table>");
		}
	}

	public class WebGlobal : HttpApplication
	{
		// The end of the ASP.NET session runs the application's close event.
		protected void Session_End(object sender, EventArgs e)
		{
			var session = Session[PBMainPage.SessionKey] as PBSession;
			if (session == null || session.Ended) return;
			PBSessionBase.Current = session;
			PBSessionBase.RunEvent(session.Application.close);
			session.Ended = true;
		}
	}
}

namespace Sybase.PowerBuilder.Web
{
	// Streams PBOpenFilePage.aspx?file=NAME from the user's session folder.
	public class OpenFilePage : Page
	{
		protected override void OnLoad(EventArgs e)
		{
			var session = WinWebForm.PBMainPage.UserSession(Context, null);
			string name = Path.GetFileName(Request.QueryString["file"] ?? "");
			string path = session == null || name.Length == 0 ? null : Path.Combine(session.Folder, name);
			Response.Clear();
			if (path == null || !File.Exists(path)) { Response.StatusCode = 404; Response.End(); return; }
			Response.ContentType = name.EndsWith(".html") ? "text/html" : name.EndsWith(".xls") ? "application/vnd.ms-excel" : "application/octet-stream";
			if (!name.EndsWith(".html")) Response.AddHeader("Content-Disposition", "attachment; filename=" + name);
			Response.WriteFile(path);
			Response.End();
		}
	}

	// Saves the posted files into the user's session folder.
	public class UploadFilePage : Page
	{
		protected override void OnLoad(EventArgs e)
		{
			var session = WinWebForm.PBMainPage.UserSession(Context, null);
			Response.Clear();
			if (session == null) { Response.StatusCode = 403; Response.End(); return; }
			for (int i = 0; i < Request.Files.Count; i++)
				Request.Files[i].SaveAs(session.SessionPath(Request.Files[i].FileName));
			Response.Write(Request.Files.Count.ToString(CultureInfo.InvariantCulture));
			Response.End();
		}
	}
}
