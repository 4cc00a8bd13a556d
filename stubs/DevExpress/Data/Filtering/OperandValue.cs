// Stand-in for DevExpress WPF controls: a constant value in a filter criterion.
namespace DevExpress.Data.Filtering
{
	/// <summary>A constant value in a filter expression.</summary>
	public sealed class OperandValue : CriteriaOperator
	{
		/// <summary>Creates the operand for the value.</summary>
		public OperandValue(object value)
		{
			Value = value;
		}

		/// <summary>The value.</summary>
		public object Value { get; }
	}
}
