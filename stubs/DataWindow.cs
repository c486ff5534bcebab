// Stand-in of the runtime's DataWindow: reads the parts of an exported DataWindow syntax that the
// program uses, holds the rows, retrieves through a PBTransaction, imports and exports text, saves
// and prints. Written from the generated code's calls; not the real runtime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sybase.PowerBuilder.DW;
using Sybase.PowerBuilder.Interop;
using Sybase.PowerBuilder.WinWebDataWindowCommon;

namespace Sybase.PowerBuilder.DW
{
	// One entry of the syntax: NAME=VALUE, NAME(CHILDREN), NAME=(CHILDREN) or a bare word.
	public class DWNode
	{
		public string Name, Text;
		public List<DWNode> Children;

		public string this[string key]
		{
			get
			{
				var n = Children?.FirstOrDefault(c => string.Equals(c.Name, key, StringComparison.OrdinalIgnoreCase));
				return n?.Text;
			}
		}

		public static List<DWNode> Parse(string s)
		{
			int i = 0;
			return ParseList(s, ref i);
		}

		static List<DWNode> ParseList(string s, ref int i)
		{
			var list = new List<DWNode>();
			while (true)
			{
				while (i < s.Length && (char.IsWhiteSpace(s[i]) || s[i] == ',' || s[i] == ';')) i++;
				if (i >= s.Length) return list;
				if (s[i] == ')') { i++; return list; }
				var node = new DWNode();
				if (s[i] == '"') node.Text = Quoted(s, ref i);
				else if (s[i] != '(') node.Name = Word(s, ref i);
				if (i < s.Length && s[i] == '(') { i++; node.Children = ParseList(s, ref i); }
				else if (i < s.Length && s[i] == '=')
				{
					i++;
					if (i < s.Length && s[i] == '"') node.Text = Quoted(s, ref i);
					else if (i < s.Length && s[i] == '(') { i++; node.Children = ParseList(s, ref i); }
					else
					{
						node.Text = Word(s, ref i);
						// A typed value such as char(20) keeps its parentheses.
						if (i < s.Length && s[i] == '(') { int end = s.IndexOf(')', i); node.Text += s.Substring(i, end - i + 1); i = end + 1; }
					}
				}
				else if (node.Text == null) node.Text = node.Name;
				list.Add(node);
			}
		}

		static string Word(string s, ref int i)
		{
			int start = i;
			while (i < s.Length && !char.IsWhiteSpace(s[i]) && "=(),;\"".IndexOf(s[i]) < 0) i++;
			return s.Substring(start, i - start);
		}

		// A quoted string; ~" stands for a quote and ~~ for a tilde.
		static string Quoted(string s, ref int i)
		{
			var sb = new StringBuilder();
			for (i++; i < s.Length && s[i] != '"'; i++)
			{
				// Any character after a tilde is taken as it is, so ~t and ~n give the letters t
				// and n here, not the tab and newline they stand for in PowerBuilder text.
				if (s[i] == '~' && i + 1 < s.Length) i++;
				sb.Append(s[i]);
			}
			i++;
			return sb.ToString();
		}
	}

	public class DWColumn
	{
		public string Name, Type;
		public bool IsText { get { return Type.StartsWith("char", StringComparison.OrdinalIgnoreCase) || Type.StartsWith("varchar", StringComparison.OrdinalIgnoreCase); } }
		public bool IsDate { get { return Type.StartsWith("date", StringComparison.OrdinalIgnoreCase) || Type.StartsWith("time", StringComparison.OrdinalIgnoreCase); } }

		// A raw value (C# or database) as this column holds it: string, double or DateTime.
		public object Convert(object raw)
		{
			if (raw is IPBValue v) raw = v is PBBlob || v is PBDateTime ? v.ToString() : v.Value;
			if (raw is DBNull || raw == null || (!IsText && raw is string e && e.Length == 0)) return null;
			if (raw is byte[] b) raw = PBBlob.ToText(b);
			if (IsText) return System.Convert.ToString(raw, CultureInfo.InvariantCulture);
			if (IsDate) return PBDateTime.Parse(raw).v ?? throw new FormatException("not a date: " + raw);
			return System.Convert.ToDouble(raw, CultureInfo.InvariantCulture);
		}

		public string Format(object value)
		{
			if (value is DateTime d) return d.ToString(string.Equals(Type, "date", StringComparison.OrdinalIgnoreCase) ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			if (value is double n) return n.ToString(CultureInfo.InvariantCulture);
			return (string)value ?? "";
		}
	}

	public class DWSyntax
	{
		public readonly string Source;
		public readonly List<DWColumn> Columns = new List<DWColumn>();
		public readonly List<string> Arguments = new List<string>();
		public readonly string Retrieve;
		readonly List<DWNode> objects;

		public DWSyntax(string source)
		{
			Source = source;
			objects = DWNode.Parse(source);
			var table = objects.FirstOrDefault(n => n.Name == "table" && n.Children != null) ?? throw new FormatException("no table in the syntax");
			foreach (var c in table.Children.Where(n => n.Name == "column" && n.Children != null))
				Columns.Add(new DWColumn { Name = c["name"], Type = c["type"] ?? "char" });
			Retrieve = table["retrieve"];
			var args = table.Children.FirstOrDefault(n => n.Name == "arguments");
			if (args?.Children != null)
				foreach (var a in args.Children.Where(n => n.Children != null && n.Children.Count > 0))
					Arguments.Add(a.Children[0].Text);
		}

		public DWColumn Column(string name)
		{
			return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		// An object of the layout (text or column) by its name.
		public DWNode Object(string name)
		{
			return objects.FirstOrDefault(n => n.Children != null && n.Name != "table" && string.Equals(n["name"], name, StringComparison.OrdinalIgnoreCase));
		}

		public string Describe(string what)
		{
			var parts = what.Trim().ToLowerInvariant().Split('.');
			if (what.Trim().ToLowerInvariant() == "datawindow.column.count") return Columns.Count.ToString(CultureInfo.InvariantCulture);
			if (parts.Length != 2) return "!";
			if (parts[0].StartsWith("#"))
			{
				int n;
				return int.TryParse(parts[0].Substring(1), out n) && n >= 1 && n <= Columns.Count && parts[1] == "name" ? Columns[n - 1].Name : "!";
			}
			var col = Column(parts[0]);
			if (parts[1] == "coltype") return col?.Type ?? "!";
			var obj = Object(parts[0]);
			if (parts[1] == "visible" && (obj != null || col != null)) return obj?["visible"] ?? "1";
			if (parts[1] == "text" && obj != null) return obj["text"] ?? "!";
			return "!";
		}
	}
}

namespace Sybase.PowerBuilder.Web
{
	public delegate PBLong PBDWDoubleClickedHandler(PBInt xpos, PBInt ypos, PBLong row, PBDWObject dwo);

	public class PBDataWindow : PBDragObject
	{
		public PBBoolean LiveScroll = false, HScrollBar = false, HSplitScroll = false;
		public DWSyntax Syntax;
		public readonly List<object[]> Rows = new List<object[]>();
		// Properties set by Modify("DataWindow.x = value"), keyed by x in lower case.
		public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
		PBTransaction transaction;
		PBString dataObject = "";
		long currentRow;
		public event PBDWDoubleClickedHandler DoubleClickedEvent;

		// Loads NAME.srd from the site's folder.
		public PBString DataObject
		{
			get { return dataObject; }
			set
			{
				dataObject = value;
				Reset();
				string path = PBSessionBase.SitePath((string)value + ".srd");
				// A missing file silently leaves Syntax null. PowerBuilder takes the DataObject
				// from the application's libraries, not from a file.
				Syntax = File.Exists(path) ? new DWSyntax(File.ReadAllText(path)) : null;
			}
		}

		public virtual PBLong doubleclicked(PBInt xpos, PBInt ypos, PBLong row, PBDWObject dwo) { return 0; }

		// A double-click on a row: makes it the current row, then raises DoubleClickedEvent.
		public void RaiseDoubleClicked(long row)
		{
			if (row >= 1 && row <= Rows.Count) currentRow = row;
			// The pointer position is always passed as 0, 0 and dwo as a new PBDWObject, unlike
			// PowerBuilder, which passes the clicked position and object.
			PBSessionBase.RunEvent(() => DoubleClickedEvent?.Invoke(0, 0, row, new PBDWObject()));
		}

		public PBInt Create(PBString syntax, ref PBString error)
		{
			try { Syntax = new DWSyntax((string)syntax); Reset(); error = ""; return 1; }
			catch (Exception e) { error = e.Message; return -1; }
		}

		public PBString Describe(PBString what) { return Syntax == null ? "!" : Syntax.Describe((string)what); }

		public PBString Modify(PBString change)
		{
			var m = Regex.Match((string)change, @"^\s*datawindow\.([\w.]+)\s*=\s*'?([^']*)'?\s*$", RegexOptions.IgnoreCase);
			if (!m.Success) return "unknown property";
			Properties[m.Groups[1].Value.ToLowerInvariant()] = m.Groups[2].Value.Trim();
			return "";
		}

		public PBInt SetTransObject(PBTransaction t) { transaction = t; return 1; }
		public PBInt Reset() { Rows.Clear(); currentRow = 0; return 1; }
		/// <summary>
		/// This always returns 1 and validates nothing. PowerBuilder's AcceptText moves the edit
		/// control's text into the row, validates it and can return -1.
		/// </summary>
		public PBInt AcceptText() { return 1; }
		public PBLong RowCount() { return Rows.Count; }
		public PBLong GetRow() { return currentRow; }
		public PBInt SetRow(PBLong row) { if ((long)row < 1 || (long)row > Rows.Count) return -1; currentRow = (long)row; return 1; }

		public PBLong InsertRow(PBLong before)
		{
			var row = new object[Syntax.Columns.Count];
			int at = (long)before <= 0 || (long)before > Rows.Count ? Rows.Count : (int)before - 1;
			Rows.Insert(at, row);
			if (currentRow == 0) currentRow = 1;
			return at + 1;
		}

		object Item(PBLong row, PBString column)
		{
			int c = Syntax.Columns.IndexOf(Syntax.Column((string)column));
			if (c < 0 || (long)row < 1 || (long)row > Rows.Count) return null;
			return Rows[(int)row - 1][c];
		}

		public PBString GetItemString(PBLong row, PBString column)
		{
			var v = Item(row, column);
			return v == null ? new PBString(null) : Syntax.Column((string)column).Format(v);
		}
		public PBDouble GetItemNumber(PBLong row, PBString column) { var v = Item(row, column); return new PBDouble(v == null ? (double?)null : System.Convert.ToDouble(v)); }
		public PBDateTime GetItemDateTime(PBLong row, PBString column) { return new PBDateTime(Item(row, column) as DateTime?); }

		public PBInt SetItem(PBLong row, PBString column, IPBValue value)
		{
			var col = Syntax.Column((string)column);
			if (col == null || (long)row < 1 || (long)row > Rows.Count) return -1;
			if (value is PBAny any) value = any.Value as IPBValue;
			Rows[(int)row - 1][Syntax.Columns.IndexOf(col)] = col.Convert(value);
			return 1;
		}

		// Retrieves through the transaction of SetTransObject, binding :name arguments in the
		// order of arguments=(...); returns the row count, or -1.
		public PBLong Retrieve(params PBString[] args)
		{
			Reset();
			if (Syntax?.Retrieve == null || transaction?.Connection == null) return -1;
			try
			{
				using (var cmd = DB.PBSQL.Command(transaction, Regex.Replace(Syntax.Retrieve, @":(\w+)", m => "@" + m.Groups[1].Value)))
				{
					for (int i = 0; i < Syntax.Arguments.Count; i++)
						cmd.Parameters.AddWithValue("@" + Syntax.Arguments[i], i < args.Length ? PBValues.ToDb(args[i]) : DBNull.Value);
					using (var r = cmd.ExecuteReader())
						while (r.Read())
							Rows.Add(Syntax.Columns.Select((c, i) => i < r.FieldCount ? c.Convert(r.GetValue(i)) : null).ToArray());
				}
			}
			catch (Exception e)
			{
				transaction.SQLCode = -1;
				transaction.SQLErrText = e.Message;
				return -1;
			}
			currentRow = Rows.Count > 0 ? 1 : 0;
			return Rows.Count;
		}

		// Reads rows of tab-separated values in column order; below 0 when the text does not fit.
		public PBLong ImportString(PBString text)
		{
			var lines = ((string)text ?? "").Replace("\r\n", "\n").Split('\n').Where(l => l.Length > 0).ToList();
			var read = new List<object[]>();
			try
			{
				foreach (var line in lines)
				{
					var fields = line.Split('\t');
					if (fields.Length != Syntax.Columns.Count) return -1;
					read.Add(Syntax.Columns.Select((c, i) => c.Convert(fields[i])).ToArray());
				}
			}
			catch (FormatException) { return -2; }
			Rows.AddRange(read);
			if (currentRow == 0 && Rows.Count > 0) currentRow = 1;
			return read.Count;
		}

		// The rows as ImportString reads them.
		public string Data
		{
			get { return string.Join("\r\n", Rows.Select(r => string.Join("\t", r.Select((v, i) => Syntax.Columns[i].Format(v))))); }
		}

		public PBExtObject Object
		{
			get
			{
				return new PBExtObject(n => n != "datawindow" ? null : new PBExtObject(p =>
					p == "data" ? new PBString(Data) : p == "syntax" ? new PBString(Syntax?.Source) : null));
			}
		}

		public PBLong Find(PBString expression, PBLong start, PBLong end)
		{
			// Only an expression of the form column = value is understood, compared by equality.
			// PowerBuilder evaluates any DataWindow expression and searches backward when end is
			// less than start, which finds nothing here.
			var m = Regex.Match((string)expression, @"^\s*(\w+)\s*=\s*'?([^']*)'?\s*$");
			var col = m.Success ? Syntax.Column(m.Groups[1].Value) : null;
			if (col == null) return -1;
			int c = Syntax.Columns.IndexOf(col);
			object want = col.Convert(m.Groups[2].Value);
			for (long r = Math.Max(1, (long)start); r <= Math.Min(Rows.Count, (long)end); r++)
				if (Equals(Rows[(int)r - 1][c], want)) return r;
			return 0;
		}

		// The columns that the layout shows (a column object that is not invisible), as the page
		// and the print page draw them.
		public IEnumerable<DWColumn> Shown()
		{
			return Syntax.Columns.Where(c => Syntax.Object(c.Name) != null && (string)Describe(c.Name + ".visible") != "0");
		}

		// A shown column's heading: the text of COL_t, else the column's name.
		public string Header(DWColumn c)
		{
			string t = (string)Describe(c.Name + "_t.text");
			return t == "!" ? c.Name : t;
		}

		// Writes a header row and one tab-separated line per row into the session's folder.
		public PBInt SaveAs(PBString file, PBSaveAsTypeValue type, bool headings)
		{
			// The type argument is ignored: the file is tab-separated UTF-16 text whatever type is
			// given, while PowerBuilder's Excel! type writes an Excel file.
			if (Syntax == null) return -1;
			var text = new StringBuilder();
			if (headings) text.Append(string.Join("\t", Syntax.Columns.Select(c => c.Name))).Append("\r\n");
			text.Append(Data);
			File.WriteAllText(PBSessionBase.Current.SessionPath((string)file), text.ToString(), Encoding.Unicode);
			return 1;
		}

		// SaveAs with no arguments: DATAOBJECT.xls, sent to the browser.
		public PBInt SaveAs()
		{
			// PowerBuilder shows the user a Save As dialog for this call instead of choosing the
			// file name itself.
			string name = (string)DataObject + ".xls";
			if ((int)SaveAs(name, new PBSaveAsTypeValue(PBSaveAsType.EXCEL), true) != 1) return -1;
			return PBSystemFunctions.DownloadFile(name, true);
		}

		public PBInt Print() { return Print(false, false); }

		// Writes the shown columns of the rows as a printable page, with the orientation and paper
		// size of Modify, into the session's folder and opens it.
		public PBInt Print(bool showCancel, bool showSetup)
		{
			// showCancel and showSetup are ignored, so no cancel or printer setup dialog appears,
			// unlike PowerBuilder's Print.
			if (Syntax == null) return -1;
			string orientation, paper;
			Properties.TryGetValue("print.orientation", out orientation);
			Properties.TryGetValue("print.paper.size", out paper);
			var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\">");
			html.AppendFormat("<style>@page {{ size: {0} {1}; }}</style>", PaperName(paper), orientation == "1" ? "landscape" : orientation == "2" ? "portrait" : "");
			html.AppendFormat("</head><body onload=\"window.print()\" data-orientation=\"{0}\" data-paper-size=\"{1}\"><table border=\"1\"><tr>",
				orientation ?? "0", paper ?? "0");
			var cols = Shown().ToList();
			foreach (var c in cols) html.Append("<th>").Append(System.Web.HttpUtility.HtmlEncode(Header(c))).Append("</th>");
			html.Append("</tr>");
			foreach (var r in Rows)
				html.Append("<tr>").Append(string.Concat(cols.Select(c => "<td>" + System.Web.HttpUtility.HtmlEncode(c.Format(r[Syntax.Columns.IndexOf(c)])) + "</td>"))).Append("</tr>");
			html.Append("</table></body></html>");
			string name = "print_" + ID + ".html";
			File.WriteAllText(PBSessionBase.Current.SessionPath(name), html.ToString(), new UTF8Encoding(false));
			return PBSystemFunctions.DownloadFile(name, true);
		}

		// Orientation 1 is landscape and 2 portrait. Paper size numbers: 1 Letter, 5 Legal, 8 A3, 9 A4, 11 A5.
		static string PaperName(string size)
		{
			switch (size) { case "1": return "letter"; case "5": return "legal"; case "8": return "A3"; case "11": return "A5"; default: return "A4"; }
		}
	}
}
