/*
 * Page class for opening files that adds nothing to the OpenFilePage base it inherits.
 */
namespace PBWebApp
{
	using System.Web;
	using Sybase.PowerBuilder;
	using Sybase.PowerBuilder.Interop;
	using Sybase.PowerBuilder.Web;

	public class PBOpenFilePage : OpenFilePage
	{
		#region Constructor
		public PBOpenFilePage()
		{
		}
		#endregion
	}
}
