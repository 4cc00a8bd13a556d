// Stand-in for DevExpress WPF controls: the "field equals value" filter criterion.
namespace DevExpress.Data.Filtering
{
	/// <summary>A filter criterion that keeps the rows whose field equals a value.</summary>
	public sealed class BinaryOperator : CriteriaOperator
	{
		/// <summary>Creates the criterion "<paramref name="propertyName"/> equals <paramref name="value"/>".</summary>
		public BinaryOperator(string propertyName, object value)
		{
			LeftOperand = new OperandProperty(propertyName);
			RightOperand = new OperandValue(value);
		}

		/// <summary>The field compared.</summary>
		public OperandProperty LeftOperand { get; }

		/// <summary>The value compared with (an <see cref="OperandValue"/>).</summary>
		public CriteriaOperator RightOperand { get; }

		/// <summary>Whether a cell value of the field meets the criterion (the cell value's own Equals decides).</summary>
		internal bool Fit(object cellValue)
		{
			return Equals(cellValue, ((OperandValue) RightOperand).Value);
		}
	}
}
