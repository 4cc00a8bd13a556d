using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace QuabeNix
{
	/// <summary>
	/// What the user left in the program's windows and controls (sizes, last folders, choices), kept per window or control type
	/// in the user's registry under the product's key.
	/// </summary>
	public sealed class UISettings : RegistrySettings
	{
		[NotNull]
		readonly string _name;

		/// <summary>Opens the settings of the window or control type.</summary>
		public UISettings([NotNull] Type type)
			: this(type.Name)
		{
		}

		UISettings([NotNull] string name)
			: base(true, KeyOf(name))
		{
			_name = name;
		}

		/// <summary>Takes the settings kept under an earlier name of the type, when these have none yet.</summary>
		public void UpgradeFrom([NotNull] string oldName)
		{
			if (GetValueNames().Length > 0)
			{
				return;
			}
			using (var old = new UISettings(oldName))
			{
				CopyMissingFrom(old);
			}
		}

		/// <summary>Gives the window the size and place it last had, and keeps them when it closes.</summary>
		public void ReadWindowSize([NotNull] Window window)
		{
			var bounds = ReadString("Window Bounds", string.Empty).Split(',');
			if (bounds.Length == 4)
			{
				window.WindowStartupLocation = WindowStartupLocation.Manual;
				window.Left = double.Parse(bounds[0], CultureInfo.InvariantCulture);
				window.Top = double.Parse(bounds[1], CultureInfo.InvariantCulture);
				window.Width = double.Parse(bounds[2], CultureInfo.InvariantCulture);
				window.Height = double.Parse(bounds[3], CultureInfo.InvariantCulture);
			}
			if (ReadBoolean("Window Maximized", false))
			{
				window.WindowState = WindowState.Maximized;
			}
			var name = _name;
			window.Closing += (sender, e) =>
			{
				using (var settings = new UISettings(name))
				{
					settings.WriteString("Window Bounds", window.RestoreBounds.ToString(CultureInfo.InvariantCulture));
					settings.WriteBoolean("Window Maximized", window.WindowState == WindowState.Maximized);
				}
			};
		}

		/// <summary>Gives the window the width it last had, and keeps it when it closes.</summary>
		public void ReadWindowWidth([NotNull] Window window)
		{
			var width = ReadInt("Window Width", 0);
			if (width > 0)
			{
				window.Width = width;
			}
			var name = _name;
			window.Closing += (sender, e) =>
			{
				using (var settings = new UISettings(name))
				{
					settings.WriteInt("Window Width", (int)window.ActualWidth);
				}
			};
		}

		/// <summary>Opens the file dialog in the folder, and with the file type, last chosen in it under the name, and keeps the new choice.</summary>
		public void ReadFileDialog([NotNull] FileDialog dialog, [NotNull] string name)
		{
			var directory = ReadString(name + " Directory", string.Empty);
			if (directory.IsNotEmpty() && Directory.Exists(directory))
			{
				dialog.InitialDirectory = directory;
			}
			dialog.FilterIndex = ReadInt(name + " Filter Index", dialog.FilterIndex);
			var settingsName = _name;
			dialog.FileOk += (sender, e) =>
			{
				using (var settings = new UISettings(settingsName))
				{
					settings.WriteString(name + " Directory", Path.GetDirectoryName(dialog.FileName));
					settings.WriteInt(name + " Filter Index", dialog.FilterIndex);
				}
			};
		}

		[NotNull]
		static string KeyOf([NotNull] string name)
		{
			return string.Join(@"\", AppInfo.Entry.AssemblyRegistryPath, "UI", name);
		}
	}
}
