// Stand-in of the runtime's ASP.NET page classes. Not the real runtime.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Sybase.PowerBuilder.Web;

namespace Sybase.PowerBuilder.WinWebForm
{
	public class PBMainPage : Page
	{
		protected virtual PBSession CreateSession() { return null; }
		protected virtual bool IsAjaxPage() { return false; }
		public virtual PlaceHolder GetPlaceHolder() { return null; }
		public virtual UpdatePanel GetTopUpdatePanel() { return null; }
	}

	public class WebGlobal : HttpApplication { }
}

namespace Sybase.PowerBuilder.Web
{
	public class OpenFilePage : Page { }
	public class UploadFilePage : Page { }
}
