using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using QuabeNix.Data;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>Base of the settings view models of the preferences: settings kept by name, changed on the page, written by AcceptChanges.</summary>
	public abstract class SettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		[NotNull]
		readonly Dictionary<string, string> _changes = new Dictionary<string, string>();

		/// <summary>Whether a setting was changed and not yet written.</summary>
		public bool IsChanged => _changes.Count > 0;

		/// <summary>Writes the changed settings.</summary>
		public virtual void AcceptChanges()
		{
			foreach (var change in _changes)
			{
				WriteSetting(change.Key, change.Value);
			}
			_changes.Clear();
		}

		/// <summary>Forgets the changes: every setting shows its kept value again.</summary>
		public virtual void RejectChanges()
		{
			_changes.Clear();
			NotifyAllPropertiesChanged();
		}

		/// <summary>Returns the setting as changed on the page, else as kept, else the default.</summary>
		[CanBeNull]
		protected string GetSetting([NotNull] string name, [CanBeNull] string defaultValue)
		{
			return _changes.TryGetValue(name, out var value) ? value : ReadSetting(name, defaultValue);
		}

		/// <summary>Returns the number setting, or the default when it isn't a number.</summary>
		protected int GetSetting([NotNull] string name, int defaultValue)
		{
			return int.TryParse(GetSetting(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
		}

		/// <summary>Returns the number setting, or the default when it isn't a number.</summary>
		protected double GetSetting([NotNull] string name, double defaultValue)
		{
			return double.TryParse(GetSetting(name, null), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
		}

		/// <summary>Returns the yes/no setting, or the default when it has none.</summary>
		protected bool GetSetting([NotNull] string name, bool defaultValue)
		{
			var text = GetSetting(name, null);
			return text == null ? defaultValue : text.AsBool();
		}

		/// <summary>Changes the setting (kept by AcceptChanges) and publishes the change of the property.</summary>
		protected void SetSetting([NotNull] string name, [CanBeNull] object value, [CallerMemberName] string propertyName = "")
		{
			_changes[name] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
			NotifyPropertyChanged(propertyName);
		}

		/// <summary>Reads a kept setting: from the database, unless the settings are kept elsewhere.</summary>
		[CanBeNull]
		protected virtual string ReadSetting([NotNull] string name, [CanBeNull] string defaultValue)
		{
			return DatabaseManager.ReadSetting(name, defaultValue);
		}

		/// <summary>Keeps a setting: in the database, unless the settings are kept elsewhere.</summary>
		protected virtual void WriteSetting([NotNull] string name, [CanBeNull] string value)
		{
			DatabaseManager.WriteSetting(name, value);
		}
	}
}
