using System;

namespace QuabeNix.Converters
{
	/// <summary>Asks for what a value converts to, to be kept for the next time.</summary>
	public sealed class LazyCacheConverterEventArgs : EventArgs
	{
		/// <summary>Asks for the value's result.</summary>
		public LazyCacheConverterEventArgs([CanBeNull] object value)
		{
			Value = value;
		}

		/// <summary>The value to convert.</summary>
		[CanBeNull]
		public object Value { get; }

		/// <summary>What the value converts to; null leaves it unconverted.</summary>
		[CanBeNull]
		public object Result { get; set; }
	}
}
