namespace QuabeNix.Data
{
	/// <summary>A plain transfer value: text, a number, a boolean or null.</summary>
	public sealed class TransferValue : Transfer
	{
		/// <summary>Holds the value.</summary>
		public TransferValue([CanBeNull] object value)
		{
			Value = value;
		}

		/// <summary>The text, number (long or double), boolean or null.</summary>
		[CanBeNull]
		public object Value { get; }
	}
}
