using System;
using System.Globalization;

namespace QuabeNix.Data
{
	/// <summary>The id of a row of a database table; ids of the same type and value are equal.</summary>
	public abstract class RowId : IEquatable<RowId>
	{
		/// <summary>Holds the row's id.</summary>
		protected RowId(long value)
		{
			Value = value;
		}

		/// <summary>The row's id in its table.</summary>
		public long Value { get; }

		/// <summary>Tells whether both are null, or ids of the same type and value.</summary>
		public static bool operator ==([CanBeNull] RowId left, [CanBeNull] RowId right)
		{
			return left is null ? right is null : left.Equals(right);
		}

		/// <summary>Tells whether the ids differ.</summary>
		public static bool operator !=([CanBeNull] RowId left, [CanBeNull] RowId right)
		{
			return !(left == right);
		}

		/// <summary>Tells whether the other is an id of the same type and value.</summary>
		public bool Equals([CanBeNull] RowId other)
		{
			return other is not null && other.GetType() == GetType() && other.Value == Value;
		}

		/// <summary>Tells whether the other is an id of the same type and value.</summary>
		public override bool Equals([CanBeNull] object obj)
		{
			return Equals(obj as RowId);
		}

		/// <summary>Returns a hash of the type and value.</summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(GetType(), Value);
		}

		/// <summary>Returns the value as text.</summary>
		public override string ToString()
		{
			return Value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
