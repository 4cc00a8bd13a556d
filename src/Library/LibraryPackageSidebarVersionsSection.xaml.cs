/*
 * Loads its XAML-defined content and adds no behaviour of its own; all layout and bindings come
 * from the markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>
	/// Interaction logic for LibraryPackageSidebarVersionsSection.xaml
	/// </summary>
	public partial class LibraryPackageSidebarVersionsSection 
	{
		public LibraryPackageSidebarVersionsSection()
		{
			InitializeComponent();
		}
	}
}
