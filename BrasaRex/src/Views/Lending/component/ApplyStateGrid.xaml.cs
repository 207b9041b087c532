/*
 * Defines a Grid whose layout and child views come from its paired XAML markup.
 */
using BrasaRex.Models;
using System.CodeDom.Compiler;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms.Xaml.Internals;
using Xamarin.Forms;
using Microsoft.CSharp;
namespace BrasaRex.Views.Lending.component
{
	public partial class ApplyStateGrid : Grid
    {	
		public ApplyStateGrid ()
		{
			// Builds the XAML-declared children; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
