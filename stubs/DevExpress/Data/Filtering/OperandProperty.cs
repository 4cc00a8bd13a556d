// Stand-in for DevExpress WPF controls: a field named in a filter criterion.
namespace DevExpress.Data.Filtering
{
	/// <summary>A field (column field name) in a filter expression.</summary>
	public sealed class OperandProperty : CriteriaOperator
	{
		/// <summary>Creates the operand for the field.</summary>
		public OperandProperty(string propertyName)
		{
			PropertyName = propertyName;
		}

		/// <summary>The field name.</summary>
		public string PropertyName { get; }
	}
}
