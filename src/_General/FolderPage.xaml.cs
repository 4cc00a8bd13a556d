/*
 * Page control shown for FolderViewModel through its PageControl attribute; its content comes
 * entirely from XAML.
 */
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.DevEx;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	[PageControl(typeof(FolderViewModel))]
	sealed partial class FolderPage
	{
		public FolderPage()
		{
			InitializeComponent();
		}
	}
}
