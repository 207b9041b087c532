/*
 * Configures a HybridWebView to show a PDF. On load it sets IsPDF and, only when the constructor's
 * URL is non-empty, assigns that URL as Uri; back navigation defers to the base.
 */
using Xamarin.Forms;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.CreditCard
{
	public class BillStatementPDFFileCallback : IViewFileCallback
	{
		string UrlFile = "";
		public BillStatementPDFFileCallback(string _urlFile)
		{
			UrlFile = _urlFile;
		}

		public override void OnLoadFile(ContentPage page, HybridWebView viewFile)
		{
			base.OnLoadFile(page, viewFile);

			viewFile.IsPDF = true;

			if (!string.IsNullOrEmpty(UrlFile))
			{
				viewFile.Uri = UrlFile;
			}
		}

		public override void OnBackPage(ContentPage page)
		{
			base.OnBackPage(page);
		}

	}
}
