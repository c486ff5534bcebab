// Stand-in of the runtime's web session, window functions and controls, written from the
// generated code's calls; not the real runtime.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Sybase.PowerBuilder.Web
{
	public class PBSession : PBSessionBase, IPBSession
	{
		public static string SLibraryList;
		public static PBSession CurrentSession { get { return (PBSession)Current; } }
		// The open windows, the active one last.
		public readonly List<PBWindow> Windows = new List<PBWindow>();
		public PBWindow ActiveWindow { get { return Windows.LastOrDefault(); } }
		public PBDragObject Focus;

		public void DestroyObject(object o) { (o as PBPowerObject)?.destroy(); }

		// Builds the application object, makes it this session's, runs create, then open with
		// the URL's PBCommandParm.
		public static PBSession CreateSession(Type applicationType)
		{
			var session = new PBSession();
			Current = session;
			var app = (PBApplication)Activator.CreateInstance(applicationType);
			session.Application = app;
			string commandLine = HttpContext.Current?.Request.QueryString["PBCommandParm"] ?? "";
			RunEvent(() => { app.create(); app.open(commandLine); });
			return session;
		}
	}

	public class PBSystemFunctions : Sybase.PowerBuilder.PBSystemFunctions
	{
		// Queues the text for the browser and answers as if OK was pressed.
		public static PBInt MessageBox(PBString title, PBString text, PBIconValue icon = null, PBButtonValue button = null)
		{
			PBSessionBase.Current.Messages.Add(new KeyValuePair<string, string>((string)title, (string)text));
			return 1;
		}

		public static PBInt Open<T>(ref T window) where T : PBWindow, new()
		{
			if (window == null) window = new T();
			var w = window;
			var session = PBSession.CurrentSession;
			if (session.Windows.Remove(w)) { session.Windows.Add(w); return 1; }
			session.Windows.Add(w);
			PBSessionBase.RunEvent(() =>
			{
				w.create();
				w.open();
				w.resize(0, w.WorkSpaceWidth(), w.WorkSpaceHeight());
			});
			return 1;
		}

		public static PBInt Close(PBWindow window)
		{
			PBSession.CurrentSession.Windows.Remove(window);
			PBSessionBase.RunEvent(window.destroy);
			return 1;
		}

		// The browser opens PBOpenFilePage.aspx?file=NAME, which streams the session's file.
		public static PBInt DownloadFile(PBString file, bool open)
		{
			PBSessionBase.Current.PendingFile = System.IO.Path.GetFileName((string)file);
			return 1;
		}
	}

	public class PBDragObject : PBPowerObject
	{
		public string ID;
		public PBInt X = 0, Y = 0, Width = 0, Height = 0, TabOrder = 0, TextSize = 0, Weight = 400;
		public PBString Text = "", FaceName = "", Title = "";
		public PBLong TextColor = 0, BackColor = 16777215;
		public PBBoolean Border = false, FocusRectangle = true;
		public PBFontCharSetValue FontCharSet;
		public PBFontPitchValue FontPitch;
		public PBFontFamilyValue FontFamily;
		public PBBorderStyleValue BorderStyle;
		public PBAlignment Alignment;
		public PBArray Control = new PBUnboundedArray(typeof(PBDragObject));
		public event PBM_EventHandler ClickedEvent;

		// A control's own _init sets its ID; one without (a tab, its pages) takes its class name.
		public PBDragObject() { ID = GetType().Name.StartsWith("c__") ? GetType().Name.Substring(3) : GetType().Name; }

		public virtual PBLong clicked() { return 0; }
		protected void OnInitialUpdate() { }
		public PBInt SetFocus() { PBSession.CurrentSession.Focus = this; return 1; }
		public IEnumerable<PBDragObject> Children { get { return Control.Items.OfType<PBDragObject>(); } }
		public bool HasClicked { get { return ClickedEvent != null; } }

		// A click on the control: raises ClickedEvent, to which each class subscribes its clicked.
		public void RaiseClicked() { PBSessionBase.RunEvent(() => ClickedEvent?.Invoke()); }
	}

	public class PBWindow : PBDragObject
	{
		public virtual PBLong open() { return 0; }
		public virtual PBLong resize(PBULong sizetype, PBInt newwidth, PBInt newheight) { return 0; }
		public PBInt WorkSpaceWidth() { return Width; }
		public PBInt WorkSpaceHeight() { return Height; }
	}

	public class PBStaticText : PBDragObject { }
	public class PBCommandButton : PBDragObject { }
	public class PBUserObject : PBDragObject { }

	public class PBSingleLineEdit : PBDragObject
	{
		public PBBoolean Password = false;
	}

	public class PBPicture : PBDragObject
	{
		public PBString PictureName = "";
		public PBBoolean OriginalSize = false;
	}

	public class PBDropDownListBox : PBDragObject
	{
		public PBArray Item = new PBUnboundedArray(typeof(PBString));
	}

	public class PBDatePicker : PBDragObject
	{
		public PBDateTime MaxDate, MinDate, Value = PBDateTime.DefaultValue;
		public PBInt CalendarFontWeight = 400;
		public PBBoolean TodaySection = true, TodayCircle = true;
		public PBDateTime DateValue { get { return new PBDateTime(Value.v?.Date); } }
	}

	public class PBTab : PBDragObject
	{
		public PBInt SelectedTab = 1;
	}
}

namespace Sybase.PowerBuilder.WinWebDataWindowCommon
{
	// The DataWindow object under the pointer; the code only passes it on.
	public class PBDWObject { }
}

namespace Sybase.PowerBuilder.Interop
{
	// Late-bound property access, as dw.Object.datawindow.data.
	public class PBExtObject
	{
		readonly Func<string, object> get;
		public PBExtObject(Func<string, object> get) { this.get = get; }
		public PBAny this[string name, PBBoolean last] { get { return new PBAny(get(name.ToLowerInvariant())); } }
	}
}
