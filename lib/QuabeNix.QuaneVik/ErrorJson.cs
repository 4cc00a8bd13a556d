using System.Text.Json;

namespace QuabeNix.QuaneVik
{
	/// <summary>Keeps an <see cref="Error"/> in a database column as JSON.</summary>
	static class ErrorJson
	{
		/// <summary>The error as JSON; null for none.</summary>
		[CanBeNull]
		public static string Write([NotNull] Error error)
		{
			// Null and empty both read back as Error.Empty in Read, so an empty error is never
			// written as JSON.
			return error.IsNotEmpty ? JsonSerializer.Serialize(error) : null;
		}

		/// <summary>The error the JSON holds; <see cref="Error.Empty"/> for none.</summary>
		[NotNull]
		public static Error Read([CanBeNull] string json)
		{
			return json.IsEmpty() ? Error.Empty : Assert.NotNull(JsonSerializer.Deserialize<Error>(json));
		}
	}
}
