using System.Windows.Controls;

namespace QuabeNix.General
{
	/// <summary>A search box: a grid given it as its FilterBox shows only the rows with a cell containing its text.</summary>
	public class FilterBox : TextBox
	{
	}
}
