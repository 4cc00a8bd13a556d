/*
 * Code-behind whose constructor only loads the control's markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Packages
{
	internal partial class PackageStepConditionsControl : AAUserControl
	{
		public PackageStepConditionsControl()
		{
			InitializeComponent();
		}
	}
}
