using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Deployment;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik.Packages
{
	internal partial class PackageStepOptionsControl : AAUserControl
	{
		public PackageStepOptionsControl()
		{
			InitializeComponent();
		}
	}
}
