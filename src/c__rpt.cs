/*
 * Application object for the rpt PowerBuilder application. It owns sqlca and the other system
 * objects: create builds them and destroy releases them. The open event shows the w_open window,
 * and close and systemerror disconnect sqlca. The connect functions reach sqlca through
 * GetCurrentApplication. _Default_Sy calls InitSession before it builds a session from this type.
 */
using System;
using Sybase.PowerBuilder;
using Sybase.PowerBuilder.Web;
using rpt;
using PBSystemFunctions = Sybase.PowerBuilder.Web.PBSystemFunctions;

[Sybase.PowerBuilder.PBGroupAttribute("rpt", (Sybase.PowerBuilder.PBGroupType)(0), "", "e:\\myfiles\\prirovik\\网络报表rpt\\rpt.pbl", null)]
[Sybase.PowerBuilder.PBFieldInfoCollectionAttribute(new System.Object[] {"AppName", "rpt", typeof(Sybase.PowerBuilder.PBString)})]
public partial class c__rpt : Sybase.PowerBuilder.PBApplication
{
	// Returns the running application cast to c__rpt, or null when none is running or it has
	// another type. It also points the rpt field at the object itself the first time it finds rpt
	// null.
	public static c__rpt GetCurrentApplication() {
		c__rpt rpt = CurrentApplication as c__rpt;
		if (rpt != null && rpt.rpt == null)
			rpt.rpt = rpt;
		return rpt;
	}
	// Shared transaction object that every connect function writes to, so each connection replaces
	// the previous one; it is null until create runs.
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(0), "sqlca", null, "rpt", "", null, (System.Type)( null), "sqlca")]
	public new Sybase.PowerBuilder.PBTransaction sqlca = null;
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(0), "sqlda", null, "rpt", "", null, (System.Type)( null), "sqlda")]
	public new Sybase.PowerBuilder.PBDynamicDescriptionArea sqlda = null;
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(0), "sqlsa", null, "rpt", "", null, (System.Type)( null), "sqlsa")]
	public new Sybase.PowerBuilder.PBDynamicStagingArea sqlsa = null;
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(0), "error", null, "rpt", "", null, (System.Type)( null), "error")]
	public new Sybase.PowerBuilder.PBError error = null;
	// Exposes the error field through the base property, so it returns null until create has run.
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public override Sybase.PowerBuilder.PBError Error {
		get {
			return error;
		}
	}
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(0), "message", null, "rpt", "", null, (System.Type)( null), "message")]
	public new Sybase.PowerBuilder.PBMessage message = null;
	// Exposes the message field the same way, with the same null-until-create rule.
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public override Sybase.PowerBuilder.PBMessage Message {
		get {
			return message;
		}
	}
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(0), "gs_userid", null, "rpt", "", null, (System.Type)( null), "gs_userid")]
	public Sybase.PowerBuilder.PBString gs_userid = PBString.DefaultValue;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public c__rpt rpt = null;
	// Filled by the open event, through the ref parameter of Open.
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(4), "w_open", null, "w_open", "", null, (System.Type)( null), "w_open")]
	public c__w_open w_open = null;
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(4), "w_rpt_list", null, "w_rpt_list", "", null, (System.Type)( null), "w_rpt_list")]
	public c__w_rpt_list w_rpt_list = null;
	[Sybase.PowerBuilder.PBVariableAttribute((Sybase.PowerBuilder.VariableTypeKind)(4), "w_altevel_rpt_po1", null, "w_altevel_rpt_po1", "", null, (System.Type)( null), "w_altevel_rpt_po1")]
	public c__w_altevel_rpt_po1 w_altevel_rpt_po1 = null;
	// Sets the application name and creates the five system objects. Until this runs sqlca is
	// null, so the connect functions depend on create having run first.
	[Sybase.PowerBuilder.PBEventAttribute("create")]
	public override void create() {
		AppName = new PBString("rpt");
		message = (Sybase.PowerBuilder.PBMessage)(CreateInstance(typeof(Sybase.PowerBuilder.PBMessage)));
		sqlca = (Sybase.PowerBuilder.PBTransaction)(CreateInstance(typeof(Sybase.PowerBuilder.PBTransaction)));
		sqlda = (Sybase.PowerBuilder.PBDynamicDescriptionArea)(CreateInstance(typeof(Sybase.PowerBuilder.PBDynamicDescriptionArea)));
		sqlsa = (Sybase.PowerBuilder.PBDynamicStagingArea)(CreateInstance(typeof(Sybase.PowerBuilder.PBDynamicStagingArea)));
		error = (Sybase.PowerBuilder.PBError)(CreateInstance(typeof(Sybase.PowerBuilder.PBError)));
	}

	// Releases the same five objects create made, through the current session.
	[Sybase.PowerBuilder.PBEventAttribute("destroy")]
	public override void destroy() {
		((Sybase.PowerBuilder.IPBSession)PBSession.CurrentSession).DestroyObject(sqlca);
		((Sybase.PowerBuilder.IPBSession)PBSession.CurrentSession).DestroyObject(sqlda);
		((Sybase.PowerBuilder.IPBSession)PBSession.CurrentSession).DestroyObject(sqlsa);
		((Sybase.PowerBuilder.IPBSession)PBSession.CurrentSession).DestroyObject(error);
		((Sybase.PowerBuilder.IPBSession)PBSession.CurrentSession).DestroyObject(message);
	}

	// Opens w_open and stores the window in the w_open field; commandline is not used.
	[Sybase.PowerBuilder.PBEventAttribute("open")]
	public override void open(Sybase.PowerBuilder.PBString commandline) {
		PBSystemFunctions.Open<c__w_open>(ref w_open);
	}

	// Disconnects sqlca when the application closes. A runtime error from the disconnect is caught
	// and not reported.
	[Sybase.PowerBuilder.PBEventAttribute("close")]
	public override void close() {
		Sybase.PowerBuilder.PBRuntimeError e = null;
		try
		{
			try
			{
				Sybase.PowerBuilder.DB.PBSQL.Stop(((Sybase.PowerBuilder.PBSessionBase)PBSession.CurrentSession).RTThis, sqlca);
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
			e = e0.E;
		}
	}

	// Does the same disconnect as close when a system error is raised, and also drops any runtime
	// error the disconnect throws.
	[Sybase.PowerBuilder.PBEventAttribute("systemerror")]
	public override void systemerror() {
		Sybase.PowerBuilder.PBRuntimeError e = null;
		try
		{
			try
			{
				Sybase.PowerBuilder.DB.PBSQL.Stop(((Sybase.PowerBuilder.PBSessionBase)PBSession.CurrentSession).RTThis, sqlca);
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
			e = e0.E;
		}
	}

	// Runs once per app domain before the first use of the type, so the application name is set
	// before any instance exists.
	static c__rpt() {
		PBApplication.ApplicationName = "rpt";
	}
	// Runs _init for each new instance.
	public c__rpt() {
		_init();
	}
	// Sets static, process-wide session settings: the library list rpt.pbd, the extensions flag
	// and the executing assembly as the main assembly.
	public static void InitSession()
	{
		PBSession.SLibraryList = "rpt.pbd";
		PBSessionBase.HasPBExtensions = true;
		PBSessionBase.MainAssembly = System.Reflection.Assembly.GetExecutingAssembly();
	}
}
