/*
 * Upload page class that adds nothing to UploadFilePage; its constructor only calls the base
 * constructor.
 */
namespace PBWebApp
{
	using System.Web;
	using Sybase.PowerBuilder;
	using Sybase.PowerBuilder.Interop;
	using Sybase.PowerBuilder.Web;

	public class PBUploadFilePage: UploadFilePage
	{
		#region Constructor
		public PBUploadFilePage() : base()
		{
		}
		#endregion
	}
}
