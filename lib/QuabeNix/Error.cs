using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QuabeNix
{
	/// <summary>An error to show or diagnose: the type and message of the exception that caused it, and the facts it carried.</summary>
	public sealed class Error
	{
		/// <summary>Describes an error of the type (an exception type's full name) with its message and facts.</summary>
		public Error([NotNull] string type, [NotNull] string message, [NotNull] IDictionary<string, string> data)
		{
			Type = type;
			Message = message;
			Data = data;
		}

		/// <summary>No error: empty type and message.</summary>
		[NotNull]
		public static Error Empty { get; } = new Error(string.Empty, string.Empty, new Dictionary<string, string>());

		/// <summary>The full name of the exception's type.</summary>
		[NotNull]
		public string Type { get; }

		/// <summary>The exception's message.</summary>
		[NotNull]
		public string Message { get; }

		/// <summary>The facts the exception carried (its Data), as text by name.</summary>
		[NotNull]
		public IDictionary<string, string> Data { get; }

		/// <summary>Whether this is an error, not <see cref="Empty"/>.</summary>
		public bool IsNotEmpty => Type.IsNotEmpty();

		/// <summary>Describes the exception as an error.</summary>
		[NotNull]
		public static Error Create([NotNull] Exception exception)
		{
			var data = exception.Data.Cast<DictionaryEntry>().ToDictionary(item => item.Key.AsString(), item => item.Value.AsString());
			return new Error(Assert.NotNull(exception.GetType().FullName), exception.Message, data);
		}

		/// <inheritdoc />
		public override string ToString()
		{
			return Message;
		}
	}
}
