/*
 * Base of the main page: it builds the PowerBuilder session for the c__rpt application and gives
 * the framework mainWindow as the placeholder it renders into.
 */
namespace PBWebApp
{
	using System.EnterpriseServices;
	using Sybase.PowerBuilder;
	using Sybase.PowerBuilder.Interop;
	using Sybase.PowerBuilder.WinWebForm;
	using Sybase.PowerBuilder.Web;
	using System.Web;
	using System.Web.UI;
	using System.Web.Security;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	public class _Default_Sy: PBMainPage
	{
		public global::System.Web.UI.WebControls.PlaceHolder mainWindow;

		protected override PBSession CreateSession()
		{
			// Sets the static library list and main assembly before the session object is created
			// from the c__rpt type.
			c__rpt.InitSession();
			return PBSession.CreateSession(typeof(c__rpt));
		}


		public override global::System.Web.UI.WebControls.PlaceHolder GetPlaceHolder()
		{
			return mainWindow;
		}

	}
}
