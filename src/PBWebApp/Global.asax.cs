/*
 * Declares the web application's global class, which takes all of its behaviour from WebGlobal and
 * adds nothing.
 */
namespace PBWebApp
{
	using System.Web;
	using System.Security.Principal;
	using Sybase.PowerBuilder;
	using Sybase.PowerBuilder.Interop;
	using Sybase.PowerBuilder.WinWebForm;
	using Sybase.PowerBuilder.Web;

    public class Global: WebGlobal
	{
		#region Component Designer generated code
		public Global()
		{
		}
		#endregion

	}

}
