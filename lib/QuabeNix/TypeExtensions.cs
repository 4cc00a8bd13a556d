using System;

namespace QuabeNix
{
	/// <summary>Helpers for types.</summary>
	public static class TypeExtensions
	{
		/// <summary>Creates an instance of the type through its parameterless constructor, public or not.</summary>
		[NotNull]
		public static object Construct([NotNull] this Type type)
		{
			return Activator.CreateInstance(type, true);
		}

		/// <summary>Creates an instance of the type through its parameterless constructor, as <typeparamref name="T"/>.</summary>
		[NotNull]
		public static T Construct<T>([NotNull] this Type type)
		{
			return (T)type.Construct();
		}
	}
}
