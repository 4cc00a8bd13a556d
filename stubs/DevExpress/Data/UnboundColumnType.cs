// Stand-in for DevExpress WPF controls: the value type of a grid column not bound to a row field.
namespace DevExpress.Data
{
	/// <summary>The type a column's values take.</summary>
	public enum UnboundColumnType
	{
		/// <summary>The values are taken as the row gives them.</summary>
		Bound,

		/// <summary>The values are turned into text (for display, sorting and filtering).</summary>
		String
	}
}
