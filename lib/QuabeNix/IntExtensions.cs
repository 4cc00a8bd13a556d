namespace QuabeNix
{
	/// <summary>Helpers for integers.</summary>
	public static class IntExtensions
	{
		/// <summary>Formats <paramref name="one"/> when the count is 1, else <paramref name="many"/>, with the count as argument {0}.</summary>
		[NotNull]
		public static string ToString(this int count, [NotNull] string one, [NotNull] string many)
		{
			return one.Plural(many, count);
		}

		/// <summary>Returns the value moved into the range from <paramref name="min"/> to <paramref name="max"/>.</summary>
		public static int MakeInRange(this int value, int min, int max)
		{
			return value < min ? min : value > max ? max : value;
		}
	}
}
