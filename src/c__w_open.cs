/*
 * Builds a login window that reads database settings from an INI file, checks the typed account
 * and password against the operator table and, on success, opens the report list window and closes
 * itself. create instantiates the five child controls and registers them in the window's Control
 * array, and destroy releases them through the session. The Login button's clicked handler does
 * all the work: it fills the application's SQLCA from the profile, calls the server-connect
 * function, runs one of two SELECTs depending on whether the account is "system", and compares
 * passwords. A per-button counter of failed attempts halts the application on the third mismatch.
 */
using System;
using System.Data;
using Sybase.PowerBuilder;
using Sybase.PowerBuilder.Web;
using Sybase.PowerBuilder.DB;
using Sybase.PowerBuilder.DW;
using Sybase.PowerBuilder.WinWebDataWindowCommon;
using PBSystemFunctions = Sybase.PowerBuilder.Web.PBSystemFunctions;
[PBGroup("w_open",PBGroupType.Window,"","e:\\myfiles\\hsaps\\网络报表rpt\\rpt.pbl",null)]
[PBFieldInfoCollection(new object[] {"Width",4709,typeof(PBInt),"Height",3128,typeof(PBInt),"TitleBar",true,typeof(PBBoolean),"Title","讯维报表中心",typeof(PBString),"ControlMenu",true,typeof(PBBoolean),"MinBox",true,typeof(PBBoolean),"MaxBox",true,typeof(PBBoolean),"Resizable",true,typeof(PBBoolean),"BackColor",33554431,typeof(PBLong),"Icon","AppIcon!",typeof(PBString),"Center",true,typeof(PBBoolean)})]
public class c__w_open : PBWindow 
{
[PBEvent("create")]
public override void create()
{
	// Each field is null until this runs, so any code touching st_1 through p_1 must run after
	// create.
	st_1 = (c__st_1)base.CreateInstance(this,"c__st_1");
	sle_2 = (c__sle_2)base.CreateInstance(this,"c__sle_2");
	sle_gh = (c__sle_gh)base.CreateInstance(this,"c__sle_gh");
	cb_1 = (c__cb_1)base.CreateInstance(this,"c__cb_1");
	p_1 = (c__p_1)base.CreateInstance(this,"c__p_1");
	// PowerBuilder arrays are 1-based, so bounds 1 to 5 hold exactly the five controls created
	// above, in that order.
	this.Control.AssignFrom(new PBBoundedArray(typeof(PBDragObject),new PBArray.ArrayBounds(new int[]{1, 5}, false),new PBDragObject[]{st_1,sle_2,sle_gh,cb_1,p_1}) );
}
[PBEvent("destroy")]
public override void destroy()
{
	((IPBSession)PBSession.CurrentSession).DestroyObject(st_1);
	((IPBSession)PBSession.CurrentSession).DestroyObject(sle_2);
	((IPBSession)PBSession.CurrentSession).DestroyObject(sle_gh);
	((IPBSession)PBSession.CurrentSession).DestroyObject(cb_1);
	((IPBSession)PBSession.CurrentSession).DestroyObject(p_1);
}
public c__st_1 st_1 =  null;
public c__sle_2 sle_2 =  null;
public c__sle_gh sle_gh =  null;
public c__cb_1 cb_1 =  null;
public c__p_1 p_1 =  null;
public c__w_open()
{
	this._init();
}
// Static caption label; a negative TextSize is a point size in PowerBuilder rather than a pixel
// height.
[PBFieldInfoCollection(new object[] {"X",869,typeof(PBInt),"Y",1316,typeof(PBInt),"Width",443,typeof(PBInt),"Height",100,typeof(PBInt),"TextSize",-16,typeof(PBInt),"Weight",700,typeof(PBInt),"FaceName","Arial",typeof(PBString),"TextColor",33554432,typeof(PBLong),"BackColor",16777215,typeof(PBLong),"Text","报表中心",typeof(PBString),"FocusRectangle",false,typeof(PBBoolean)})]
public class c__st_1 : PBStaticText 
{
private void _init()
{
X = new PBInt(869);
Y = new PBInt(1316);
Width = new PBInt(443);
Height = new PBInt(100);
TextSize = new PBInt(-16);
Weight = new PBInt(700);
FontCharSet = new PBFontCharSetValue(PBFontCharSet.ANSI);
FontPitch = new PBFontPitchValue(PBFontPitch.Variable);
FontFamily = new PBFontFamilyValue(PBFontFamily.Swiss);
FaceName = new PBString("Arial");
TextColor = new PBLong(33554432);
BackColor = new PBLong(16777215);
Text = new PBString("报表中心");
FocusRectangle = new PBBoolean(false);
 ID = "st_1" ;
OnInitialUpdate();
}
public c__st_1()
{
	this._init();
}
}
// Password entry box: Password masks typed characters, and TabOrder 20 places it after the account
// box and before the Login button.
[PBFieldInfoCollection(new object[] {"X",3493,typeof(PBInt),"Y",1472,typeof(PBInt),"Width",599,typeof(PBInt),"Height",72,typeof(PBInt),"TabOrder",20,typeof(PBInt),"TextSize",-9,typeof(PBInt),"Weight",400,typeof(PBInt),"FaceName","Arial",typeof(PBString),"TextColor",33554432,typeof(PBLong),"Password",true,typeof(PBBoolean)})]
public class c__sle_2 : PBSingleLineEdit 
{
private void _init()
{
X = new PBInt(3493);
Y = new PBInt(1472);
Width = new PBInt(599);
Height = new PBInt(72);
TabOrder = new PBInt(20);
TextSize = new PBInt(-9);
Weight = new PBInt(400);
FontCharSet = new PBFontCharSetValue(PBFontCharSet.ANSI);
FontPitch = new PBFontPitchValue(PBFontPitch.Variable);
FontFamily = new PBFontFamilyValue(PBFontFamily.Swiss);
FaceName = new PBString("Arial");
TextColor = new PBLong(33554432);
Password = new PBBoolean(true);
BorderStyle = new PBBorderStyleValue(PBBorderStyle.StyleLowered);
 ID = "sle_2" ;
OnInitialUpdate();
}
public c__sle_2()
{
	this._init();
}
}
// Account entry box, first in tab order (10); its text is the lookup key for both login queries.
[PBFieldInfoCollection(new object[] {"X",3493,typeof(PBInt),"Y",1360,typeof(PBInt),"Width",599,typeof(PBInt),"Height",72,typeof(PBInt),"TabOrder",10,typeof(PBInt),"TextSize",-9,typeof(PBInt),"Weight",400,typeof(PBInt),"FaceName","Arial",typeof(PBString),"TextColor",33554432,typeof(PBLong)})]
public class c__sle_gh : PBSingleLineEdit 
{
private void _init()
{
X = new PBInt(3493);
Y = new PBInt(1360);
Width = new PBInt(599);
Height = new PBInt(72);
TabOrder = new PBInt(10);
TextSize = new PBInt(-9);
Weight = new PBInt(400);
FontCharSet = new PBFontCharSetValue(PBFontCharSet.ANSI);
FontPitch = new PBFontPitchValue(PBFontPitch.Variable);
FontFamily = new PBFontFamilyValue(PBFontFamily.Swiss);
FaceName = new PBString("Arial");
TextColor = new PBLong(33554432);
BorderStyle = new PBBorderStyleValue(PBBorderStyle.StyleLowered);
 ID = "sle_gh" ;
OnInitialUpdate();
}
public c__sle_gh()
{
	this._init();
}
}
[PBFieldInfoCollection(new object[] {"X",3515,typeof(PBInt),"Y",1588,typeof(PBInt),"Width",329,typeof(PBInt),"Height",104,typeof(PBInt),"TabOrder",30,typeof(PBInt),"TextSize",-9,typeof(PBInt),"Weight",400,typeof(PBInt),"FaceName","Arial",typeof(PBString),"Text","Login",typeof(PBString)})]
public class c__cb_1 : PBCommandButton 
{
// Failed-attempt counter; it lives as long as this button instance, so it accumulates across
// clicks and is never reset on success.
private PBLong il_linput = new PBLong(0);
[PBEventToken((PBEventTokens)(PBEventTokens.Web | PBEventTokens.Server))]
[PBEvent("clicked")]
public override PBLong clicked()
{
	PBString ls_Filename = PBString.DefaultValue;
	PBString ls_profilesectionname = PBString.DefaultValue;
	PBString ls_Database = PBString.DefaultValue;
	PBString ls_Servername = PBString.DefaultValue;
	PBString ls_Username = PBString.DefaultValue;
	PBString ls_Password = PBString.DefaultValue;
	PBString ls_operategroup = PBString.DefaultValue;
	PBString ls_name = PBString.DefaultValue;
	PBString ls_fun = PBString.DefaultValue;
	PBLong ll_employeeid = PBLong.DefaultValue;
	PBString ls_userid = PBString.DefaultValue;
	PBString ls_Logid = PBString.DefaultValue;
	PBString ls_Logpass = PBString.DefaultValue;
	PBString ls_Dblogpass = PBString.DefaultValue;
	PBString ls_online = PBString.DefaultValue;
	PBLong ll_depaid = PBLong.DefaultValue;
	PBRuntimeError runtimeError = null;

	try
	{
	try
	{
	// The file name is relative, so FileExists and ProfileString resolve it against the process's
	// current directory.
	ls_Filename = "hsap.ini";
	ls_profilesectionname = "hsap";
	PBSystemFunctions.MessageBox("系统提示",ls_Filename);
	PBSystemFunctions.MessageBox("系统提示",ls_profilesectionname);
	if (((bool)PBSystemFunctions.FileExists(ls_Filename)))
	{
	}
	else
	{
		PBSystemFunctions.MessageBox("系统提示","配置文件无效,请联系管理员");
		return new PBLong(0);
	}
	// ProfileString returns the "" default when a key or section is missing, so an incomplete file
	// still yields empty connection values rather than an error.
	ls_Servername = PBSystemFunctions.ProfileString(ls_Filename,ls_profilesectionname,"servername","");
	ls_Database = PBSystemFunctions.ProfileString(ls_Filename,ls_profilesectionname,"Database","");
	ls_Dblogpass = PBSystemFunctions.ProfileString(ls_Filename,ls_profilesectionname,"LogPass","");
	ls_Logid = PBSystemFunctions.ProfileString(ls_Filename,ls_profilesectionname,"LogId","");
	// SQLCA is fully configured here before the connect call further down, with AutoCommit off.
	c__rpt.GetCurrentApplication().sqlca.DBMS = "OLE DB";
	c__rpt.GetCurrentApplication().sqlca.LogPass = ls_Dblogpass;
	c__rpt.GetCurrentApplication().sqlca.LogID = ls_Logid;
	c__rpt.GetCurrentApplication().sqlca.AutoCommit = new PBBoolean(false);
	// Example: servername "srv" and Database "db" give
	// PROVIDER='SQLOLEDB',DATASOURCE='srv',PROVIDERSTRING='database=db'.
	c__rpt.GetCurrentApplication().sqlca.DBParm = "PROVIDER='SQLOLEDB',DATASOURCE='"+ls_Servername+"',PROVIDERSTRING='"+"database="+ls_Database+"'";
	ls_Username = ((c__w_open)this.Parent).sle_gh.Text;
	ls_Password = ((c__w_open)this.Parent).sle_2.Text;
	// The | operator evaluates both tests, so an empty string and a null both count as missing
	// input and return 0 with focus on the box.
	if (((bool)(ls_Username == ""|PBSystemFunctions.IsNull(ls_Username))))
	{
		PBSystemFunctions.MessageBox("系统提示","请输入账号!");
		((c__w_open)this.Parent).sle_gh.SetFocus();
		return new PBInt(0);
	}
	if (((bool)(ls_Password == ""|PBSystemFunctions.IsNull(ls_Password))))
	{
		PBSystemFunctions.MessageBox("系统提示","请输入密码!");
		((c__w_open)this.Parent).sle_2.SetFocus();
		return new PBInt(0);
	}
	// Any result other than 1 skips the whole login block and falls through to the final return 0
	// without a message.
	if (((bool)(c__f_conn_server.f_conn_server() == new PBInt(1))))
	{
		// The "system" account is matched by exact text and only its password is read from the
		// table; the other profile values are fixed constants below.
		if (((bool)(ls_Username == "system")))
		{
			IPBValue[] arg1_0=new IPBValue[]{ls_Logpass};
			// The SQL text is split around a single placeholder, and the bound value is the
			// account box text.
			String[] arg1_1=new String[]{"select password "+" from sys_operator "+"   where sys_operator.usersn = "," "};
			IPBValue[] arg1_2=new IPBValue[]{((c__w_open)this.Parent).sle_gh.Text};
			DBStatement arg1_3=new DBStatement(arg1_1,arg1_2);
			DBOutputVarInfo[] arg1_4= new DBOutputVarInfo[1];
			arg1_4[0] = new DBOutputVarInfo(false);
			DBStatement arg1_5=new DBStatement(arg1_3,arg1_4);
			IPBValue[] arg1_6=new IPBValue[]{((c__w_open)this.Parent).sle_gh.Text};
			PBSQL.Select(PBSession.CurrentSession.RTThis,arg1_5,arg1_6,arg1_0,new PBDataType[]{PBDataType.PBString},c__rpt.GetCurrentApplication().sqlca);
			// The output value is read back from the array slot after Select, since the local
			// variable placed in it is not updated by itself.
			ls_Logpass = (PBString)arg1_0[0];
			ll_employeeid = new PBInt(0);
			ls_userid = "system";
			ls_operategroup = "system";
			ll_depaid = new PBInt(0);
			ls_fun = "";
			ls_name = "系统管理员";
		}
		else
		{
			IPBValue[] arg2_0=new IPBValue[]{ls_operategroup,ll_employeeid,ls_userid,ls_name,ls_Logpass,ls_online,ll_depaid,ls_fun};
			// Two placeholders both receive the account text, so a user matches either by usersn
			// or by employee number joined to name with a pipe, e.g. "E1|X".
			String[] arg2_1=new String[]{"select operategroup,employee.id,sys_operator.usersn,employee.name,sys_operator.password,sys_operator.online,employee.depaid,employee.fun "+"    from sys_operator left join employee on (sys_operator.employeeid = employee.id) "+"  where (sys_operator.usersn = "," or employee.number +'|' + employee.name = ",")"};
			IPBValue[] arg2_2=new IPBValue[]{((c__w_open)this.Parent).sle_gh.Text,((c__w_open)this.Parent).sle_gh.Text};
			DBStatement arg2_3=new DBStatement(arg2_1,arg2_2);
			// One output descriptor per selected column; the eight entries line up with the eight
			// variables in arg2_0 and the eight types passed to Select.
			DBOutputVarInfo[] arg2_4= new DBOutputVarInfo[8];
			arg2_4[0] = new DBOutputVarInfo(false);
			arg2_4[1] = new DBOutputVarInfo(false);
			arg2_4[2] = new DBOutputVarInfo(false);
			arg2_4[3] = new DBOutputVarInfo(false);
			arg2_4[4] = new DBOutputVarInfo(false);
			arg2_4[5] = new DBOutputVarInfo(false);
			arg2_4[6] = new DBOutputVarInfo(false);
			arg2_4[7] = new DBOutputVarInfo(false);
			DBStatement arg2_5=new DBStatement(arg2_3,arg2_4);
			IPBValue[] arg2_6=new IPBValue[]{((c__w_open)this.Parent).sle_gh.Text,((c__w_open)this.Parent).sle_gh.Text};
			PBSQL.Select(PBSession.CurrentSession.RTThis,arg2_5,arg2_6,arg2_0,new PBDataType[]{PBDataType.PBString,PBDataType.PBLong,PBDataType.PBString,PBDataType.PBString,PBDataType.PBString,PBDataType.PBString,PBDataType.PBLong,PBDataType.PBString},c__rpt.GetCurrentApplication().sqlca);
			// Outputs are copied back in SELECT column order, so reordering the query requires
			// reordering these lines too.
			ls_operategroup = (PBString)arg2_0[0];
			ll_employeeid = (PBLong)arg2_0[1];
			ls_userid = (PBString)arg2_0[2];
			ls_name = (PBString)arg2_0[3];
			ls_Logpass = (PBString)arg2_0[4];
			ls_online = (PBString)arg2_0[5];
			ll_depaid = (PBLong)arg2_0[6];
			ls_fun = (PBString)arg2_0[7];
		}
		// Login fails if the trimmed stored and typed passwords differ, or if no stored password
		// was found while a non-empty password was typed.
		if (((bool)(PBSystemFunctions.Trim(ls_Logpass) != PBSystemFunctions.Trim(ls_Password)|(PBSystemFunctions.IsNull(ls_Logpass) & !(PBSystemFunctions.IsNull(ls_Password) | ls_Password==""))) ))
		{
			// Example: the first and second wrong passwords bring the counter to 1 and 2 and just
			// clear the box; the third makes it 3, which exceeds 2 and halts.
			il_linput=il_linput + new PBInt(1);
			PBSystemFunctions.MessageBox("系统提示","操作员口令无效，请重新登录",new PBIconValue(PBIcon.Information),new PBButtonValue(PBButton.OK));
			((c__w_open)this.Parent).sle_2.Text = "";
			((c__w_open)this.Parent).sle_2.SetFocus();
			if (((bool)(il_linput > new PBInt(2))))
			{
				PBApplication.CurrentApplication.Halt(true);
				return new PBInt(0);
			}
			return new PBInt(0);
		}
		// The user id is stored globally before the report list opens, so that window can read it
		// while it initialises.
		c__rpt.GetCurrentApplication().gs_userid = ls_userid;
		PBSystemFunctions.Open<c__w_rpt_list>(ref c__rpt.GetCurrentApplication().w_rpt_list);
		// This window is closed only after the report list has been opened.
		PBSystemFunctions.Close((c__w_open)this.Parent);
	}
	}
	catch (DivideByZeroException)
	{
    // .NET exceptions from the body are converted here into PowerBuilder runtime errors, which the
    // outer handler then catches.
    PBRuntimeError.Throw(RuntimeErrorCode.DivideByZero);
    throw new Exception();
	}
	catch (NullReferenceException)
	{
    PBRuntimeError.Throw(RuntimeErrorCode.Null);
    throw new Exception();
	}
	catch (IndexOutOfRangeException)
	{
    PBRuntimeError.Throw(RuntimeErrorCode.IndexOutOfRange);
    throw new Exception();
	}
	}
	catch (PBRuntimeErrorE PBThrownExc)
	{
	    // Any PowerBuilder runtime error ends the click with its message shown and a return of 0.
	    runtimeError = PBThrownExc.E;
		PBSystemFunctions.MessageBox("系统出错提示","请联系管理员,系统发生错误:"+((PBThrowable)runtimeError).GetMessage());
		return new PBInt(0);
	}
	return new PBLong(0);
}
private void _init()
{
X = new PBInt(3515);
Y = new PBInt(1588);
Width = new PBInt(329);
Height = new PBInt(104);
TabOrder = new PBInt(30);
TextSize = new PBInt(-9);
Weight = new PBInt(400);
FontCharSet = new PBFontCharSetValue(PBFontCharSet.ANSI);
FontPitch = new PBFontPitchValue(PBFontPitch.Variable);
FontFamily = new PBFontFamilyValue(PBFontFamily.Swiss);
FaceName = new PBString("Arial");
Text = new PBString("Login");
 ID = "cb_1" ;
// Without this subscription the clicked method never runs when the button is pressed.
ClickedEvent += new PBM_EventHandler(clicked);
OnInitialUpdate();
}
public c__cb_1()
{
	this._init();
}
}
// Picture shown at its original size; the file name is relative and resolved at run time.
[PBFieldInfoCollection(new object[] {"X",786,typeof(PBInt),"Y",220,typeof(PBInt),"Width",3543,typeof(PBInt),"Height",1700,typeof(PBInt),"OriginalSize",true,typeof(PBBoolean),"PictureName","ALTEVEL.bmp",typeof(PBString),"FocusRectangle",false,typeof(PBBoolean)})]
public class c__p_1 : PBPicture 
{
private void _init()
{
X = new PBInt(786);
Y = new PBInt(220);
Width = new PBInt(3543);
Height = new PBInt(1700);
OriginalSize = new PBBoolean(true);
PictureName = new PBString("ALTEVEL.bmp");
FocusRectangle = new PBBoolean(false);
 ID = "p_1" ;
OnInitialUpdate();
}
public c__p_1()
{
	this._init();
}
}
}
