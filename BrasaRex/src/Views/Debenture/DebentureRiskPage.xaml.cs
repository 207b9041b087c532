/*
 * Page contract with a single parameterless void CheckPass call.
 */
using BrasaRex.DTO.ViewModels;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
	public interface IDebentureRiskPage
	{
		void CheckPass();
	}
}
