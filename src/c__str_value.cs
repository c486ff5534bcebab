/*
 * Five-field record holding an id and four strings, with converters between its forms. Clone
 * copies the fields onto a clone of the base object. The explicit cast builds a record from a
 * PBAny that holds either a record or an unbounded array of its fields, and ToUnboundedAnyArray
 * produces that array. Two sequential structs packed to one byte carry the same fields as ANSI or
 * Unicode strings, with implicit conversions both ways.
 */
using Sybase.PowerBuilder;

[Sybase.PowerBuilder.PBGroupAttribute("str_value", (Sybase.PowerBuilder.PBGroupType)(6), "", "e:\\myfiles\\prirovik\\网络报表rpt\\rpt.pbl", null)]
public class c__str_value : Sybase.PowerBuilder.PBStructure
{
	public Sybase.PowerBuilder.PBLong findexid = PBLong.DefaultValue;
	public Sybase.PowerBuilder.PBString valuetype = PBString.DefaultValue;
	public Sybase.PowerBuilder.PBString value = PBString.DefaultValue;
	public Sybase.PowerBuilder.PBString rptnumber = PBString.DefaultValue;
	public Sybase.PowerBuilder.PBString rptformnumber = PBString.DefaultValue;
	/// <summary>
	/// base.Clone makes the new object, and the five fields are then set from this instance so the
	/// clone has the same values.
	/// </summary>
	public override object Clone() {
		c__str_value rhs = (c__str_value)(base.Clone());
		rhs.findexid = findexid;
		rhs.valuetype = valuetype;
		rhs.value = value;
		rhs.rptnumber = rptnumber;
		rhs.rptformnumber = rptformnumber;
		return rhs;
	}

	public static explicit operator c__str_value(Sybase.PowerBuilder.PBAny v)
	{
		// The array's positions are 1-based and follow declaration order, matching
		// ToUnboundedAnyArray: element 1 is findexid and element 5 is rptformnumber.
		if (v.Value is PBUnboundedArray)
		{
			PBUnboundedArray args0 = (PBUnboundedArray)((PBArray)v);
			c__str_value args0_0 = new c__str_value();
			args0_0.findexid = (PBLong)((PBAny)((PBArray)args0)[1]);
			args0_0.valuetype = (PBString)((PBAny)((PBArray)args0)[2]);
			args0_0.value = (PBString)((PBAny)((PBArray)args0)[3]);
			args0_0.rptnumber = (PBString)((PBAny)((PBArray)args0)[4]);
			args0_0.rptformnumber = (PBString)((PBAny)((PBArray)args0)[5]);
			return args0_0;
		}
		else
		{
			// Otherwise the wrapped value must already be a c__str_value; any other type makes the
			// cast throw InvalidCastException.
			return (c__str_value)v.Value;
		}
	}
	/// <summary>
	/// The order of the Add calls fixes the positions that the explicit cast reads back.
	/// </summary>
	public override PBUnboundedAnyArray ToUnboundedAnyArray() {
		PBUnboundedAnyArray args0 = new PBUnboundedAnyArray();
		args0.Add(new PBAny(findexid));
		args0.Add(new PBAny(valuetype));
		args0.Add(new PBAny(value));
		args0.Add(new PBAny(rptnumber));
		args0.Add(new PBAny(rptformnumber));
		return args0;
	}

}

/// <summary>
/// With Pack=1 there is no padding, so the 4-byte findexid is followed directly by the first string
/// field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1, CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
[Sybase.PowerBuilder.PBStructureLayoutAttribute("str_value")]
public struct c__str_value_ansi
{


	public int findexid;

	public string valuetype;

	public string value;

	public string rptnumber;

	public string rptformnumber;
	public static implicit operator c__str_value_ansi(c__str_value other)
	{
		c__str_value_ansi ansiStruct=new c__str_value_ansi();
		// findexid narrows to a 32-bit int, and each string uses PBString's explicit cast to
		// string.
		ansiStruct.findexid = (int)other.findexid;
		ansiStruct.valuetype = (string)other.valuetype;
		ansiStruct.value = (string)other.value;
		ansiStruct.rptnumber = (string)other.rptnumber;
		ansiStruct.rptformnumber = (string)other.rptformnumber;
		return ansiStruct;
	}
	public static implicit operator c__str_value(c__str_value_ansi other)
	{
		c__str_value pbstruct = new c__str_value();
		pbstruct.findexid = other.findexid;
		pbstruct.valuetype = other.valuetype;
		pbstruct.value = other.value;
		pbstruct.rptnumber = other.rptnumber;
		pbstruct.rptformnumber = other.rptformnumber;
		return pbstruct;
	}
}
/// <summary>
/// Same layout as the ANSI struct, except that the strings are marshalled as UTF-16.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
[Sybase.PowerBuilder.PBStructureLayoutAttribute("str_value")]
public struct c__str_value_unicode
{


	public int findexid;

	public string valuetype;

	public string value;

	public string rptnumber;

	public string rptformnumber;
	public static implicit operator c__str_value_unicode(c__str_value other)
	{
		c__str_value_unicode unicodeStruct=new c__str_value_unicode();
		unicodeStruct.findexid = (int)other.findexid;
		unicodeStruct.valuetype = (string)other.valuetype;
		unicodeStruct.value = (string)other.value;
		unicodeStruct.rptnumber = (string)other.rptnumber;
		unicodeStruct.rptformnumber = (string)other.rptformnumber;
		return unicodeStruct;
	}
	/// <summary>
	/// Rebuilds a PowerBuilder record, with each field converted implicitly back to its
	/// PowerBuilder type.
	/// </summary>
	public static implicit operator c__str_value(c__str_value_unicode other)
	{
		c__str_value pbstruct = new c__str_value();
		pbstruct.findexid = other.findexid;
		pbstruct.valuetype = other.valuetype;
		pbstruct.value = other.value;
		pbstruct.rptnumber = other.rptnumber;
		pbstruct.rptformnumber = other.rptformnumber;
		return pbstruct;
	}
}
