using System;

namespace QuabeNix
{
	/// <summary>Checks that hold for the program to go on.</summary>
	public static class Assert
	{
		/// <summary>Returns the value, or throws when it is null.</summary>
		[NotNull]
		public static T NotNull<T>([CanBeNull] this T value)
		{
			if (value == null)
			{
				throw new InvalidOperationException("A value of type " + typeof(T).Name + " was null.");
			}
			return value;
		}

		/// <summary>Returns the value, or throws when it is null.</summary>
		[NotNull]
		public static T AssertNotNull<T>([CanBeNull] this T value)
		{
			return NotNull(value);
		}
	}
}
