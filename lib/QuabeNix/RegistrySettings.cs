using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace QuabeNix
{
	/// <summary>Settings kept as values of a key in the current user's or the machine's registry.</summary>
	public class RegistrySettings : IDisposable
	{
		/// <summary>Opens the key (creating it when missing) in the current user's registry, or else the machine's.</summary>
		public RegistrySettings(bool isUser, [NotNull] string key)
		{
			// CreateSubKey opens the key for writing when it exists and creates it otherwise.
			Key = Assert.NotNull((isUser ? Registry.CurrentUser : Registry.LocalMachine).CreateSubKey(key, true));
		}

		/// <summary>The registry key of these settings.</summary>
		[NotNull]
		protected RegistryKey Key { get; }

		/// <summary>The names of the values kept.</summary>
		[NotNull]
		public string[] GetValueNames()
		{
			return Key.GetValueNames();
		}

		/// <summary>Removes the value, if it is there.</summary>
		public void DeleteValue([NotNull] string name)
		{
			Key.DeleteValue(name, false);
		}

		/// <summary>Reads a text value, or returns the default when it isn't there.</summary>
		public string ReadString([NotNull] string name, string defaultValue)
		{
			// A value of another kind, such as a DWORD or a multi-string, reads as the default.
			return Key.GetValue(name) is string value ? value : defaultValue;
		}

		/// <summary>Writes a text value.</summary>
		public void WriteString([NotNull] string name, [CanBeNull] string value)
		{
			// The registry can't hold a null string, so null is stored as empty text.
			Key.SetValue(name, value ?? string.Empty);
		}

		/// <summary>Writes a text value, or removes it when it equals the default.</summary>
		public void WriteString([NotNull] string name, [CanBeNull] string value, [CanBeNull] string defaultValue)
		{
			WriteObject(name, value, defaultValue);
		}

		/// <summary>Writes a value as text, or removes it when it equals the default.</summary>
		public void WriteObject([NotNull] string name, [CanBeNull] object value, [CanBeNull] object defaultValue)
		{
			// A value equal to its default is removed rather than stored, so a later read gets
			// whatever the default is then. Null equals null here, so writing null over a null
			// default also removes the value.
			if (Equals(value, defaultValue))
			{
				DeleteValue(name);
			}
			else
			{
				// The text is formatted in the current culture, e.g. 1.5 as "1,5" under German
				// settings.
				WriteString(name, value.AsString());
			}
		}

		/// <summary>Reads a list of texts, or returns the default (none when null) when it isn't there.</summary>
		[NotNull]
		public string[] ReadStrings([NotNull] string name, [CanBeNull] IEnumerable<string> defaultValue = null)
		{
			// Only a multi-string value is returned. A value of any other kind reads as the
			// default.
			return Key.GetValue(name) as string[] ?? defaultValue?.ToArray() ?? Array.Empty<string>();
		}

		/// <summary>Writes a list of texts.</summary>
		public void WriteStrings([NotNull] string name, [NotNull] IEnumerable<string> values)
		{
			// Null items are stored as empty text, because a multi-string can't hold null.
			Key.SetValue(name, values.Select(item => item ?? string.Empty).ToArray(), RegistryValueKind.MultiString);
		}

		/// <summary>Reads a number, or returns the default when it isn't there or isn't a number.</summary>
		public int ReadInt([NotNull] string name, int defaultValue)
		{
			// Numbers are kept as text (see WriteInt). A DWORD value or non-numeric text gives the
			// default.
			return int.TryParse(ReadString(name, null), out var value) ? value : defaultValue;
		}

		/// <summary>Writes a number.</summary>
		public void WriteInt([NotNull] string name, int value)
		{
			WriteString(name, value.ToString());
		}

		/// <summary>Reads a yes/no value, or returns the default when it isn't there.</summary>
		public bool ReadBoolean([NotNull] string name, bool defaultValue)
		{
			var text = ReadString(name, null);
			// An existing value always wins over the default, even an empty one, which reads as
			// false.
			return text == null ? defaultValue : text.AsBool();
		}

		/// <summary>Writes a yes/no value.</summary>
		public void WriteBoolean([NotNull] string name, bool value)
		{
			// This stores "True" or "False", which AsBool reads back.
			WriteString(name, value.ToString());
		}

		/// <summary>Copies every value of the other settings that these don't have.</summary>
		protected void CopyMissingFrom([NotNull] RegistrySettings other)
		{
			// Values these settings already have are never overwritten. Copied values keep their
			// registry kind.
			foreach (var name in other.GetValueNames().Except(GetValueNames()))
			{
				Key.SetValue(name, Assert.NotNull(other.Key.GetValue(name)), other.Key.GetValueKind(name));
			}
		}

		/// <summary>The key that encrypts the secure values of these settings; these settings keep none unless a subclass gives one.</summary>
		[CanBeNull]
		protected virtual string GetSecureKey()
		{
			return null;
		}

		/// <summary>Closes the registry key.</summary>
		public void Dispose()
		{
			Key.Dispose();
		}
	}
}
