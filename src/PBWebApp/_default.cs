/*
 * Main web page: it switches the base page into Ajax mode and gives it the upTop panel as its top
 * update panel.
 */
namespace PBWebApp
{
    using Sybase.PowerBuilder;
    using Sybase.PowerBuilder.Interop;
    using Sybase.PowerBuilder.WinWebForm;
    using Sybase.PowerBuilder.Web;
    using System.Web;
    using System.Web.UI;
    using System.Web.Security;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class _Default : _Default_Sy
    {
		/// <summary>
		/// Nothing in this class assigns this field, so GetTopUpdatePanel returns whatever it
		/// holds, including null.
		/// </summary>
		public global::System.Web.UI.UpdatePanel upTop;
		
		protected override bool IsAjaxPage()
		{
			return true;
		}
		
		public override UpdatePanel GetTopUpdatePanel()
		{
			return upTop;
		}

		
		
    }
}
