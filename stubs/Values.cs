// Stand-in of the runtime's value types: PowerBuilder values with PB's null, written from the
// generated code's calls. Not the real runtime.
using System;
using System.Globalization;
using System.Text;

namespace Sybase.PowerBuilder
{
	public interface IPBValue
	{
		object Value { get; }
	}

	public enum PBDataType { String, PBString, PBLong, DATETIME }

	public sealed class PBBoolean : IPBValue
	{
		readonly bool? v;
		public PBBoolean(bool v) { this.v = v; }
		PBBoolean(bool? v) { this.v = v; }
		public static readonly PBBoolean True = new PBBoolean(true), False = new PBBoolean(false), Null = new PBBoolean((bool?)null);
		public static PBBoolean Of(bool? v) { return new PBBoolean(v); }
		public object Value { get { return v; } }
		public static implicit operator PBBoolean(bool v) { return new PBBoolean(v); }
		// A null condition is false.
		public static implicit operator bool(PBBoolean b) { return b != null && b.v == true; }
		public static PBBoolean operator !(PBBoolean a) { return Of(!a.v); }
		public static PBBoolean operator &(PBBoolean a, PBBoolean b) { return Of(a.v & b.v); }
		public static PBBoolean operator |(PBBoolean a, PBBoolean b) { return Of(a.v | b.v); }
		public override string ToString() { return v == null ? null : (v.Value ? "true" : "false"); }
	}

	public sealed class PBString : IPBValue
	{
		readonly string v;
		public PBString(string v) { this.v = v; }
		public static PBString DefaultValue { get { return new PBString(""); } }
		public object Value { get { return v; } }
		public static implicit operator PBString(string v) { return new PBString(v); }
		public static explicit operator string(PBString s) { return s is null ? null : s.v; }
		public static PBString operator +(PBString a, PBString b) { return new PBString(a.v == null || b.v == null ? null : a.v + b.v); }
		public static PBBoolean operator ==(PBString a, PBString b) { return a.v == null || b.v == null ? PBBoolean.Null : string.Equals(a.v, b.v); }
		public static PBBoolean operator !=(PBString a, PBString b) { return !(a == b); }
		public override bool Equals(object o) { return o is PBString s && s.v == v; }
		public override int GetHashCode() { return v == null ? 0 : v.GetHashCode(); }
		public override string ToString() { return v; }
	}

	public sealed class PBInt : IPBValue
	{
		internal readonly int? v;
		public PBInt(int v) { this.v = v; }
		internal PBInt(int? v) { this.v = v; }
		public static PBInt DefaultValue { get { return new PBInt(0); } }
		public object Value { get { return v; } }
		public static implicit operator PBInt(int v) { return new PBInt(v); }
		public static explicit operator int(PBInt i) { return i.v ?? 0; }
		public static PBInt operator +(PBInt a, PBInt b) { return new PBInt(a.v + b.v); }
		public static PBInt operator -(PBInt a, PBInt b) { return new PBInt(a.v - b.v); }
		public static PBInt operator *(PBInt a, PBInt b) { return new PBInt(a.v * b.v); }
		public static PBBoolean operator ==(PBInt a, PBInt b) { return PBLong.Cmp(a.v, b.v, 0); }
		public static PBBoolean operator !=(PBInt a, PBInt b) { return !(a == b); }
		public override bool Equals(object o) { return o is PBInt i && i.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public override string ToString() { return v?.ToString(CultureInfo.InvariantCulture); }
	}

	public sealed class PBLong : IPBValue
	{
		internal readonly long? v;
		public PBLong(long v) { this.v = v; }
		internal PBLong(long? v) { this.v = v; }
		public static PBLong DefaultValue { get { return new PBLong(0); } }
		public object Value { get { return v; } }
		public static implicit operator PBLong(int v) { return new PBLong(v); }
		public static implicit operator PBLong(long v) { return new PBLong(v); }
		public static implicit operator PBLong(PBInt i) { return new PBLong((long?)i.v); }
		public static explicit operator int(PBLong l) { return (int)(l.v ?? 0); }
		public static explicit operator long(PBLong l) { return l.v ?? 0; }
		public static PBLong operator +(PBLong a, PBLong b) { return new PBLong(a.v + b.v); }
		public static PBLong operator -(PBLong a, PBLong b) { return new PBLong(a.v - b.v); }
		internal static PBBoolean Cmp(long? a, long? b, int want) { return a == null || b == null ? PBBoolean.Null : (PBBoolean)(a.Value.CompareTo(b.Value) == want); }
		public static PBBoolean operator ==(PBLong a, PBLong b) { return Cmp(a.v, b.v, 0); }
		public static PBBoolean operator !=(PBLong a, PBLong b) { return !(a == b); }
		public static PBBoolean operator <(PBLong a, PBLong b) { return Cmp(a.v, b.v, -1); }
		public static PBBoolean operator >(PBLong a, PBLong b) { return Cmp(a.v, b.v, 1); }
		public static PBBoolean operator <=(PBLong a, PBLong b) { return !(a > b); }
		public static PBBoolean operator >=(PBLong a, PBLong b) { return !(a < b); }
		public override bool Equals(object o) { return o is PBLong l && l.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public override string ToString() { return v?.ToString(CultureInfo.InvariantCulture); }
	}

	public sealed class PBULong : IPBValue
	{
		readonly uint v;
		public PBULong(uint v) { this.v = v; }
		public object Value { get { return v; } }
		public static implicit operator PBULong(int v) { return new PBULong((uint)v); }
	}

	// What GetItemNumber returns: a number of any column type.
	public sealed class PBDouble : IPBValue
	{
		readonly double? v;
		public PBDouble(double? v) { this.v = v; }
		public object Value { get { return v; } }
		public static explicit operator PBLong(PBDouble d) { return new PBLong((long?)d.v); }
		public override string ToString() { return v?.ToString(CultureInfo.InvariantCulture); }
	}

	public sealed class PBDateTime : IPBValue
	{
		internal readonly DateTime? v;
		public PBDateTime(DateTime? v) { this.v = v; }
		public static PBDateTime DefaultValue { get { return new PBDateTime(new DateTime(1900, 1, 1)); } }
		public object Value { get { return v; } }
		internal static PBDateTime Parse(object o)
		{
			if (o == null || o is DBNull) return new PBDateTime(null);
			if (o is DateTime d) return new PBDateTime(d);
			DateTime r;
			string s = o.ToString().Replace('/', '-');
			return new PBDateTime(DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out r) ? r : (DateTime?)null);
		}
		// The form in which a date is stored and bound: it sorts as text and reads back exactly.
		public override string ToString() { return v?.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }
	}

	public sealed class PBBlob : IPBValue
	{
		byte[] v = new byte[0];
		public PBBlob(byte[] v) { this.v = v; }
		// A new object each time: callers change a blob in place.
		public static PBBlob DefaultValue { get { return new PBBlob(new byte[0]); } }
		public object Value { get { return v; } }
		public void SetNull() { v = null; }
		public void AssignFrom(PBBlob b) { v = b.v == null ? null : (byte[])b.v.Clone(); }
		// Blob(string) and String(blob) use UTF-16LE.
		internal static PBBlob FromText(string s) { return new PBBlob(s == null ? null : Encoding.Unicode.GetBytes(s)); }
		internal static string ToText(byte[] b) { return Encoding.Unicode.GetString(b); }
		public override string ToString() { return v == null ? null : ToText(v); }
	}

	public sealed class PBAny : IPBValue
	{
		public PBAny(object v) { Value = v; }
		public object Value { get; private set; }
		public static implicit operator PBAny(PBBlob b) { return new PBAny(b); }
		public static explicit operator PBString(PBAny a) { return a.Value as PBString ?? new PBString(a.Value?.ToString()); }
		public static explicit operator PBLong(PBAny a) { return a.Value as PBLong ?? new PBLong(a.Value == null ? (long?)null : Convert.ToInt64(a.Value)); }
		public static explicit operator PBArray(PBAny a) { return (PBArray)a.Value; }
	}
}
