/*
 * Connects sqlca to the database a given report runs against. It first connects to the report
 * database through f_conn_rptserver and reads that report's row from sysrpt. When the row's fvar10
 * column is "1", it drops that connection and reconnects with the DBParm string, login and
 * password stored in the row. For any other fvar10 value the report-database connection stays in
 * place. It returns 1 when it finishes on a connection and 0 when either connect fails or a
 * runtime error occurs.
 */
using System;
using Sybase.PowerBuilder;
using Sybase.PowerBuilder.Web;

[Sybase.PowerBuilder.PBGroupAttribute("f_connectdb_rpt", (Sybase.PowerBuilder.PBGroupType)(5), "", "e:\\myfiles\\prirovik\\网络报表rpt\\rpt.pbl", null)]
public class c__f_connectdb_rpt : Sybase.PowerBuilder.PBFunction_Object
{
	/// <summary>
	/// rptid is matched against sysrpt.fid and bound into the WHERE clause of the select.
	/// </summary>
	[Sybase.PowerBuilder.PBFunctionAttribute("f_connectdb_rpt", new string[] {"long"}, (Sybase.PowerBuilder.PBModifier)(0), (Sybase.PowerBuilder.PBFunctionType)(4))]
	public static Sybase.PowerBuilder.PBInt f_connectdb_rpt(Sybase.PowerBuilder.PBLong rptid) {
		Sybase.PowerBuilder.PBString owndb = Sybase.PowerBuilder.PBString.DefaultValue;
		Sybase.PowerBuilder.PBString dbparm = Sybase.PowerBuilder.PBString.DefaultValue;
		Sybase.PowerBuilder.PBString dbvalue = Sybase.PowerBuilder.PBString.DefaultValue;
		Sybase.PowerBuilder.PBString user = Sybase.PowerBuilder.PBString.DefaultValue;
		Sybase.PowerBuilder.PBString pass = Sybase.PowerBuilder.PBString.DefaultValue;
		Sybase.PowerBuilder.PBRuntimeError e = null;
		try
		{
			try
			{
				// Returns 0 without querying when the report-database connection fails;
				// f_conn_rptserver has already shown its message by then.
				if ((bool)(c__f_conn_rptserver.f_conn_rptserver() == new PBInt(1)))
				{
					// Select fills this array in place, in the column order fvar10, FVar1, FVar2,
					// FVar3, so the values are read back from it afterwards and not from the
					// locals it was seeded with.
					Sybase.PowerBuilder.IPBValue[] outputs = new IPBValue[4];
					outputs[0] = owndb;
					outputs[1] = dbvalue;
					outputs[2] = user;
					outputs[3] = pass;
					// The statement text is split where rptid is inserted. The four
					// DBOutputVarInfo entries and the four String types line up with the four
					// selected columns.
					Sybase.PowerBuilder.DB.PBSQL.Select(((Sybase.PowerBuilder.PBSessionBase)PBSession.CurrentSession).RTThis, new Sybase.PowerBuilder.DB.DBStatement(new Sybase.PowerBuilder.DB.DBStatement(new string[] {"select fvar10,FVar1,FVar2,FVar3     from sysrpt where fid = ", " "}, new Sybase.PowerBuilder.IPBValue[] {rptid}), new Sybase.PowerBuilder.DB.DBOutputVarInfo[] {new Sybase.PowerBuilder.DB.DBOutputVarInfo(false), new Sybase.PowerBuilder.DB.DBOutputVarInfo(false), new Sybase.PowerBuilder.DB.DBOutputVarInfo(false), new Sybase.PowerBuilder.DB.DBOutputVarInfo(false)}), new Sybase.PowerBuilder.IPBValue[] {rptid}, outputs, new Sybase.PowerBuilder.PBDataType[] {Sybase.PowerBuilder.PBDataType.String, Sybase.PowerBuilder.PBDataType.String, Sybase.PowerBuilder.PBDataType.String, Sybase.PowerBuilder.PBDataType.String}, c__rpt.GetCurrentApplication().sqlca);
					owndb = (PBString)(outputs[0]);
					dbvalue = (PBString)(outputs[1]);
					user = (PBString)(outputs[2]);
					pass = (PBString)(outputs[3]);
					// Only the exact string "1" switches databases; any other value, for example
					// "0", returns 1 with sqlca still on the report database.
					if ((bool)(owndb == new PBString("1")))
					{
						// Disconnects before the properties are overwritten, so the next Start
						// opens a new connection with the row's settings.
						Sybase.PowerBuilder.DB.PBSQL.Stop(((Sybase.PowerBuilder.PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
						// FVar1 supplies the whole DBParm, FVar2 the login and FVar3 the password.
						dbparm = dbvalue;
						c__rpt.GetCurrentApplication().sqlca.DBMS = new PBString("OLE   DB");
						c__rpt.GetCurrentApplication().sqlca.LogPass = pass;
						c__rpt.GetCurrentApplication().sqlca.LogID = user;
						c__rpt.GetCurrentApplication().sqlca.AutoCommit = new PBBoolean(false);
						c__rpt.GetCurrentApplication().sqlca.DBParm = dbparm;
						Sybase.PowerBuilder.DB.PBSQL.Start(((Sybase.PowerBuilder.PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca, c__rpt.GetCurrentApplication().FreeDBLibraries);
						// Uses the same failure test as the connect functions: any SQLCode except
						// 0 and 100 reports the error and returns 0.
						if ((bool)(c__rpt.GetCurrentApplication().sqlca.SQLCode != new PBInt(0) & c__rpt.GetCurrentApplication().sqlca.SQLCode != new PBInt(100)))
						{
							Sybase.PowerBuilder.Web.PBSystemFunctions.MessageBox(new PBString("系统出错提示"), new PBString("数据库连接失败,错误为:") + c__rpt.GetCurrentApplication().sqlca.SQLErrText, new PBIconValue(Sybase.PowerBuilder.PBIcon.Exclamation));
							return new PBInt(0);
						}
						return new PBInt(1);
					}
					return new PBInt(1);
				}
				return new PBInt(0);
			}
			catch(DivideByZeroException)
			{
				PBRuntimeError.Throw(Sybase.PowerBuilder.RuntimeErrorCode.DivideByZeroException);
				throw new System.Exception();
			}
			catch(NullReferenceException)
			{
				PBRuntimeError.Throw(Sybase.PowerBuilder.RuntimeErrorCode.NullObject);
				throw new System.Exception();
			}
			catch(IndexOutOfRangeException)
			{
				PBRuntimeError.Throw(Sybase.PowerBuilder.RuntimeErrorCode.ArrayBoundsExceeded);
				throw new System.Exception();
			}
		}
		catch(PBRuntimeErrorE e0)
		{
			// Unlike the connect functions, this handler does not call Stop, so a connection
			// opened earlier in this call can stay open.
			e = e0.E;
			Sybase.PowerBuilder.Web.PBSystemFunctions.MessageBox(new PBString("系统出错提示"), new PBString("系统发生错误!数据库连接失败!") + ((Sybase.PowerBuilder.PBThrowable)e).GetMessage());
			return new PBInt(0);
		}
	}

}
