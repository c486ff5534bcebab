/*
 * Connects the application's shared sqlca transaction to the report database over OLE DB with a
 * fixed login and returns 1 on success or 0 on failure. Every setting is written to the object
 * that c__rpt.GetCurrentApplication returns, so this connection replaces whatever sqlca held
 * before. A failed connect shows a message box with the database error text. A PowerBuilder
 * runtime error disconnects sqlca, shows its message and also returns 0. c__f_connectdb_rpt calls
 * this first and runs its query over the connection left open here.
 */
using System;
using Sybase.PowerBuilder;
using Sybase.PowerBuilder.Web;

[Sybase.PowerBuilder.PBGroupAttribute("f_conn_rptserver", (Sybase.PowerBuilder.PBGroupType)(5), "", "e:\\myfiles\\prirovik\\网络报表rpt\\rpt.pbl", null)]
public class c__f_conn_rptserver : Sybase.PowerBuilder.PBFunction_Object
{
	/// <summary>
	/// Takes no arguments; callers check for 1, because every failure path returns 0 after it has
	/// shown its own message.
	/// </summary>
	[Sybase.PowerBuilder.PBFunctionAttribute("f_conn_rptserver", new string[] {}, (Sybase.PowerBuilder.PBModifier)(0), (Sybase.PowerBuilder.PBFunctionType)(4))]
	public static Sybase.PowerBuilder.PBInt f_conn_rptserver() {
		Sybase.PowerBuilder.PBRuntimeError e = null;
		try
		{
			try
			{
				c__rpt.GetCurrentApplication().sqlca.DBMS = new PBString("OLE DB");
				c__rpt.GetCurrentApplication().sqlca.LogPass = new PBString("YOUR_PASSWORD");
				c__rpt.GetCurrentApplication().sqlca.LogID = new PBString("sa");
				// With auto-commit off, later statements on sqlca run inside a transaction until
				// they are committed.
				c__rpt.GetCurrentApplication().sqlca.AutoCommit = new PBBoolean(false);
				c__rpt.GetCurrentApplication().sqlca.DBParm = new PBString("PROVIDER='SQLOLEDB',DATASOURCE='192.168.1.49',PROVIDERSTRING='database=reportdb'");
				// Opens the connection with the properties set above; the outcome is read back
				// from sqlca.SQLCode, not from a return value.
				Sybase.PowerBuilder.DB.PBSQL.Start(((Sybase.PowerBuilder.PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca, c__rpt.GetCurrentApplication().FreeDBLibraries);
				// A code other than both 0 and 100 counts as failure: for example, -1 shows the
				// box and returns 0, while 100 falls through and returns 1.
				if ((bool)(c__rpt.GetCurrentApplication().sqlca.SQLCode != new PBInt(0) & c__rpt.GetCurrentApplication().sqlca.SQLCode != new PBInt(100)))
				{
					Sybase.PowerBuilder.Web.PBSystemFunctions.MessageBox(new PBString("系统出错提示"), new PBString("请联系管理员,系统发生错误!数据库连接失败,错误为:") + c__rpt.GetCurrentApplication().sqlca.SQLErrText, new PBIconValue(Sybase.PowerBuilder.PBIcon.Exclamation));
					return new PBInt(0);
				}
				return new PBInt(1);
			}
			catch(DivideByZeroException)
			{
				// Each .NET exception from the try block is turned into the matching PowerBuilder
				// runtime error code.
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
			e = e0.E;
			// Disconnects first, so a failed attempt leaves sqlca disconnected, and then reports
			// the runtime error's message.
			Sybase.PowerBuilder.DB.PBSQL.Stop(((Sybase.PowerBuilder.PBSessionBase)PBSession.CurrentSession).RTThis, c__rpt.GetCurrentApplication().sqlca);
			Sybase.PowerBuilder.Web.PBSystemFunctions.MessageBox(new PBString("系统出错提示"), new PBString("请联系管理员,系统发生错误:") + ((Sybase.PowerBuilder.PBThrowable)e).GetMessage());
			return new PBInt(0);
		}
	}

}
