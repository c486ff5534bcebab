// Stand-in of the runtime's object model: attributes, objects and their _init, arrays, runtime
// errors, the session and the system functions. Written from the generated code's calls; not the
// real runtime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Sybase.PowerBuilder
{
	public enum PBGroupType { Application = 0, PBWindow = 1, Window = 1, Function = 5, Structure = 6 }
	public enum VariableTypeKind { Instance = 0, Global = 4 }
	public enum PBModifier { Public = 0 }
	public enum PBFunctionType { Global = 4 }
	[Flags]
	public enum PBEventTokens
	{
		Web = 1, Server = 2, PBSeparator = 4, PBSkip = 8, PBEnd = 16,
		pbm_bnclicked = 32, pbm_dwnlbuttondblclk = 64, pbm_size = 128, pbm_open = 256
	}
	public enum RuntimeErrorCode
	{
		DivideByZeroException, DivideByZero = DivideByZeroException,
		NullObject, Null = NullObject,
		ArrayBoundsExceeded, IndexOutOfRange = ArrayBoundsExceeded, ArrayOutOfBounds = ArrayBoundsExceeded
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PBGroupAttribute : Attribute
	{
		public PBGroupAttribute(string name, PBGroupType type, string a, string library, object b) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PBFieldInfoCollectionAttribute : Attribute
	{
		public readonly object[] Fields;
		public PBFieldInfoCollectionAttribute(object[] fields) { Fields = fields; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PBVariableAttribute : Attribute
	{
		public PBVariableAttribute(VariableTypeKind kind, string name, object a, string owner, string b, object c, Type type, string d) { }
		public PBVariableAttribute(VariableTypeKind kind, string name, object a, string owner, string b, object c, PBModifier m, string d) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PBFunctionAttribute : Attribute
	{
		public PBFunctionAttribute(string name, string[] args, PBModifier m, PBFunctionType t) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PBEventAttribute : Attribute
	{
		public PBEventAttribute(string name) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PBEventTokenAttribute : Attribute
	{
		public PBEventTokenAttribute(PBEventTokens t) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class PBStructureLayoutAttribute : Attribute
	{
		public PBStructureLayoutAttribute(string name) { }
	}

	public delegate PBLong PBM_EventHandler();

	public class PBPowerObject
	{
		public PBPowerObject Parent;

		public virtual void create() { }
		public virtual void destroy() { }

		// Applies the class's [PBFieldInfoCollection] (name, value, type) to the members of those
		// names; entries without a type, and names this stand-in does not hold, are skipped.
		protected void _init()
		{
			var info = GetType().GetCustomAttribute<PBFieldInfoCollectionAttribute>(false);
			if (info == null) return;
			for (int i = 0; i + 2 < info.Fields.Length; i += 3)
			{
				if (info.Fields[i + 2] == null) continue;
				SetMember(this, (string)info.Fields[i], PBValues.From(info.Fields[i + 1], (Type)info.Fields[i + 2]));
			}
		}

		internal static void SetMember(object target, string name, object value)
		{
			const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase;
			var f = target.GetType().GetField(name, any);
			if (f != null && f.FieldType.IsInstanceOfType(value)) { f.SetValue(target, value); return; }
			var p = target.GetType().GetProperty(name, any);
			if (p != null && p.CanWrite && p.PropertyType.IsInstanceOfType(value)) p.SetValue(target, value);
		}

		public object CreateInstance(Type type)
		{
			var o = Activator.CreateInstance(type);
			(o as PBPowerObject)?.create();
			return o;
		}

		// Builds the nested class of that name, sets its parent and runs its create event.
		public object CreateInstance(PBPowerObject parent, string className)
		{
			var type = GetType().GetNestedType(className, BindingFlags.Public | BindingFlags.NonPublic);
			var o = (PBPowerObject)Activator.CreateInstance(type);
			o.Parent = parent;
			o.create();
			return o;
		}
	}

	public class PBFunction_Object { }

	public class PBStructure : PBPowerObject, ICloneable
	{
		public virtual object Clone() { return MemberwiseClone(); }
		public virtual PBUnboundedAnyArray ToUnboundedAnyArray() { return new PBUnboundedAnyArray(); }
	}

	public class PBTransaction : PBPowerObject
	{
		public PBString DBMS = "", LogID = "", LogPass = "", DBParm = "", SQLErrText = "";
		public PBBoolean AutoCommit = false;
		public PBLong SQLCode = 0;
		internal Mono.Data.Sqlite.SqliteConnection Connection;
		internal Mono.Data.Sqlite.SqliteTransaction Transaction;
	}
	public class PBDynamicDescriptionArea : PBPowerObject { }
	public class PBDynamicStagingArea : PBPowerObject { }
	public class PBError : PBPowerObject { }
	public class PBMessage : PBPowerObject { }

	public class PBApplication : PBPowerObject
	{
		public static string ApplicationName;
		public static PBApplication CurrentApplication { get { return PBSessionBase.Current?.Application; } }
		public PBString AppName = "";
		public PBBoolean FreeDBLibraries = false;
		/// <summary>
		/// Error and Message give null in this stub, while PowerBuilder always provides its Error
		/// and Message objects, so a systemerror event run by RunEvent cannot read the details of
		/// the failure.
		/// </summary>
		public virtual PBError Error { get { return null; } }
		public virtual PBMessage Message { get { return null; } }
		public virtual void open(PBString commandline) { }
		public virtual void close() { }
		public virtual void systemerror() { }

		// Runs the close event, then ends the user's session.
		public void Halt(bool runClose)
		{
			if (runClose) close();
			// PowerBuilder's Halt ends the application at once, but this stub only marks the
			// session ended, so the statements after the call still run.
			PBSessionBase.Current.Ended = true;
		}
	}

	public interface IPBSession
	{
		void DestroyObject(object o);
	}

	public class PBSessionBase
	{
		[ThreadStatic] static PBSessionBase current;
		// The session of the calling thread; the site sets it from the ASP.NET session.
		public static PBSessionBase Current { get { return current; } set { current = value; } }
		public static bool HasPBExtensions;
		public static Assembly MainAssembly;
		// The folder the program's relative file names resolve against: the site's root.
		public static string SiteFolder = AppDomain.CurrentDomain.BaseDirectory;

		public IntPtr RTThis { get { return IntPtr.Zero; } }
		public PBApplication Application;
		public bool Ended;
		// MessageBox texts (title, text) not yet shown to the user.
		public readonly List<KeyValuePair<string, string>> Messages = new List<KeyValuePair<string, string>>();
		// The folder of this session's own files (SaveAs, Print, uploads).
		public string Folder = Path.Combine(Path.GetTempPath(), "rpt-sessions", Guid.NewGuid().ToString("N"));
		// The file a DownloadFile or Print asked the browser to open.
		public string PendingFile;

		internal static string SitePath(string name) { return Path.IsPathRooted(name) ? name : Path.Combine(SiteFolder, name); }
		internal string SessionPath(string name)
		{
			Directory.CreateDirectory(Folder);
			return Path.Combine(Folder, Path.GetFileName(name));
		}

		// Runs an event; an error it does not handle runs the application's systemerror event.
		public static void RunEvent(Action body)
		{
			try { body(); }
			catch (Exception e) when (!(e is System.Threading.ThreadAbortException))
			{
				if (Current == null) throw;
				Current.Application?.systemerror();
			}
		}
	}

	public class PBThrowable : PBPowerObject
	{
		internal string Text;
		public PBString GetMessage() { return Text; }
	}

	public class PBRuntimeError : PBThrowable
	{
		public static void Throw(RuntimeErrorCode code)
		{
			string text = code == RuntimeErrorCode.DivideByZero ? "Divide by zero"
				: code == RuntimeErrorCode.NullObject ? "Null object reference" : "Array boundary exceeded";
			throw new PBRuntimeErrorE(new PBRuntimeError { Text = text });
		}
	}

	public class PBRuntimeErrorE : Exception
	{
		public readonly PBRuntimeError E;
		public PBRuntimeErrorE(PBRuntimeError e) : base((string)e.GetMessage()) { E = e; }
	}

	public class PBArray : IPBValue
	{
		public class ArrayBounds
		{
			public ArrayBounds(int[] bounds, bool a) { }
		}

		internal List<object> Items = new List<object>();
		readonly Type elementType;
		protected PBArray(Type elementType) { this.elementType = elementType; }
		public object Value { get { return this; } }
		// PowerBuilder indices start at 1.
		public object this[int index] { get { return Items[index - 1]; } set { Items[index - 1] = value; } }
		public int Extend(int index)
		{
			while (Items.Count < index) Items.Add(Activator.CreateInstance(elementType));
			return index;
		}
		public void AssignFrom(PBArray other) { Items = new List<object>(other.Items); }
	}

	public class PBUnboundedArray : PBArray
	{
		public PBUnboundedArray(Type elementType) : base(elementType) { }
	}

	public class PBBoundedArray : PBArray
	{
		public PBBoundedArray(Type elementType, ArrayBounds bounds, Array items) : base(elementType) { Items = items.Cast<object>().ToList(); }
	}

	public class PBBoundedStringArray : PBBoundedArray
	{
		public PBBoundedStringArray(ArrayBounds bounds, PBString[] items) : base(typeof(PBString), bounds, items) { }
	}

	public class PBUnboundedAnyArray : PBUnboundedArray
	{
		public PBUnboundedAnyArray() : base(typeof(PBAny)) { }
		public void Add(PBAny v) { Items.Add(v); }
	}

	public enum PBIcon { Information, Exclamation }
	public enum PBButton { OK }
	public enum PBFontCharSet { ANSI, Ansi = ANSI, AnsiCharset = ANSI }
	public enum PBFontPitch { Variable }
	public enum PBFontFamily { Swiss }
	public enum PBBorderStyle { StyleLowered, Box }
	public enum PBAlignment { Left, Center }
	public enum PBSaveAsType { EXCEL }

	public class PBIconValue { public PBIconValue(PBIcon v) { } }
	public class PBButtonValue { public PBButtonValue(PBButton v) { } }
	public class PBSaveAsTypeValue { public readonly PBSaveAsType Type; public PBSaveAsTypeValue(PBSaveAsType v) { Type = v; } }
	public class PBFontCharSetValue
	{
		public PBFontCharSetValue(PBFontCharSet v) { }
		public static implicit operator PBFontCharSetValue(PBFontCharSet v) { return new PBFontCharSetValue(v); }
	}
	public class PBFontPitchValue
	{
		public PBFontPitchValue(PBFontPitch v) { }
		public static implicit operator PBFontPitchValue(PBFontPitch v) { return new PBFontPitchValue(v); }
	}
	public class PBFontFamilyValue
	{
		public PBFontFamilyValue(PBFontFamily v) { }
		public static implicit operator PBFontFamilyValue(PBFontFamily v) { return new PBFontFamilyValue(v); }
	}
	public class PBBorderStyleValue
	{
		public PBBorderStyleValue(PBBorderStyle v) { }
		public static implicit operator PBBorderStyleValue(PBBorderStyle v) { return new PBBorderStyleValue(v); }
	}

	internal static class PBValues
	{
		// A raw C# or database value as the PB type asked for.
		internal static object From(object raw, Type type)
		{
			if (raw is DBNull) raw = null;
			if (type == typeof(PBString) || type == null) return new PBString(raw is byte[] b ? PBBlob.ToText(b) : raw == null ? null : Convert.ToString(raw, CultureInfo.InvariantCulture));
			if (type == typeof(PBInt)) return new PBInt(raw == null ? (int?)null : Convert.ToInt32(raw, CultureInfo.InvariantCulture));
			if (type == typeof(PBLong)) return new PBLong(raw == null ? (long?)null : Convert.ToInt64(raw, CultureInfo.InvariantCulture));
			if (type == typeof(PBDouble)) return new PBDouble(raw == null ? (double?)null : Convert.ToDouble(raw, CultureInfo.InvariantCulture));
			if (type == typeof(PBBoolean)) return raw == null ? PBBoolean.Null : new PBBoolean(Convert.ToBoolean(raw));
			if (type == typeof(PBDateTime)) return PBDateTime.Parse(raw);
			if (type == typeof(PBBlob)) return raw == null ? new PBBlob(null) : raw as byte[] != null ? new PBBlob((byte[])raw) : PBBlob.FromText(raw.ToString());
			return raw;
		}

		// A PB value as it is bound to a database parameter.
		internal static object ToDb(IPBValue v)
		{
			if (v == null || v.Value == null) return DBNull.Value;
			if (v is PBDateTime || v is PBString || v is PBDouble) return v.ToString();
			return v.Value;
		}
	}

	// The system functions the generated code calls. Web.PBSystemFunctions adds the ones that work
	// on the user's windows and browser.
	public class PBSystemFunctions
	{
		protected PBSystemFunctions() { }

		public static PBBoolean IsNull(IPBValue v) { return v == null || v.Value == null; }
		/// <summary>
		/// Only a null reference counts as invalid in this stub, while PowerBuilder's IsValid also
		/// returns false for an object that has been destroyed.
		/// </summary>
		public static PBBoolean IsValid(object o) { return o != null; }
		public static PBString String(IPBValue v) { return new PBString(v?.ToString()); }
		// Only the date formats the code uses: yyyy, mm (month) and dd.
		public static PBString String(IPBValue v, PBString format)
		{
			var d = v as PBDateTime;
			if (d == null || d.v == null) return new PBString(null);
			return d.v.Value.ToString(((string)format).Replace("mm", "MM"), CultureInfo.InvariantCulture);
		}
		public static PBLong Len(PBString s) { return new PBLong(((string)s)?.Length); }
		/// <summary>
		/// A null string gives 0 here, while PowerBuilder's Integer and Long return null for a null
		/// argument. Text that is not a whole number gives 0 in both.
		/// </summary>
		public static PBInt Integer(PBString s) { int r; return int.TryParse((string)s, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : 0; }
		public static PBLong Long(PBString s) { long r; return long.TryParse((string)s, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : 0; }
		public static PBBoolean IsNumber(PBString s) { double r; return double.TryParse((string)s, NumberStyles.Float, CultureInfo.InvariantCulture, out r); }
		public static PBString Left(PBString s, PBLong n) { string t = (string)s; return t == null ? s : t.Substring(0, Math.Min(t.Length, (int)n)); }
		public static PBString Upper(PBString s) { return ((string)s)?.ToUpperInvariant(); }
		public static PBString Trim(PBString s) { return ((string)s)?.Trim(' '); }
		public static PBBlob Blob(PBString s) { return PBBlob.FromText((string)s); }
		public static PBDateTime Date(PBString s) { return PBDateTime.Parse((string)s); }
		/// <summary>
		/// Only the first eight characters are read, and a shorter or null string throws here.
		/// PowerBuilder's Time returns 00:00:00 for text that is not a valid time.
		/// </summary>
		public static PBDateTime Time(PBString s) { return PBDateTime.Parse("1900-01-01 " + ((string)s).Substring(0, 8)); }
		public static PBDateTime DateTime(PBDateTime date, PBDateTime time) { return new PBDateTime(date.v?.Date + time.v?.TimeOfDay); }
		public static PBBoolean FileExists(PBString name) { return File.Exists(PBSessionBase.SitePath((string)name)); }

		// Reads KEY from [SECTION] of an INI file; section and key names ignore case.
		public static PBString ProfileString(PBString file, PBString section, PBString key, PBString defaultValue)
		{
			string path = PBSessionBase.SitePath((string)file), inSection = null;
			if (!File.Exists(path)) return defaultValue;
			foreach (var raw in File.ReadAllLines(path))
			{
				var line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]")) { inSection = line.Substring(1, line.Length - 2).Trim(); continue; }
				int eq = line.IndexOf('=');
				if (eq > 0 && string.Equals(inSection, (string)section, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(line.Substring(0, eq).Trim(), (string)key, StringComparison.OrdinalIgnoreCase))
					return line.Substring(eq + 1).Trim();
			}
			return defaultValue;
		}
	}
}
