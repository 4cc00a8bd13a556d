using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Diagnostics;
using QuabeNix.License;
using QuabeNix.Net;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>
	/// The vendor's package-library server, at the address of the library settings: its catalog is a Library element with a Notification
	/// and Package elements (Id, Name, Vendor, Category, Description, RequiredMode), each with Version elements (Id, Version, Released,
	/// File relative to the catalog, Parameters).
	/// </summary>
	public sealed class PackageLibraryServer : NotifyObject
	{
		/// <summary>
		/// Holds the message of the last failed update.
		/// </summary>
		[NotNull]
		static readonly NotifyProperty<PackageLibraryServer, string> ErrorProperty = new NotifyProperty<PackageLibraryServer, string>("Error");

		/// <summary>
		/// Private, so Current is the only instance.
		/// </summary>
		PackageLibraryServer()
		{
		}

		/// <summary>The library server of the settings.</summary>
		[NotNull]
		public static PackageLibraryServer Current { get; } = new PackageLibraryServer();

		/// <summary>Why the last update failed; null when it didn't.</summary>
		[CanBeNull]
		public string Error
		{
			get => GetValue(ErrorProperty);
			private set => SetValue(ErrorProperty, value);
		}

		/// <summary>Reads the catalog from the server into the database and the library's view models, then applies the auto-deploy approval policies; a failure is kept in <see cref="Error"/>.</summary>
		public void Update()
		{
			XElement catalog;
			try
			{
				using (var stream = Network.OpenRead(PackageLibrarySettingsViewModel.SavedServerAddress))
				{
					// The whole document is loaded before the stream is closed.
					catalog = Assert.NotNull(XDocument.Load(stream).Root);
				}
				// ToList parses every package before ReplaceAll. A bad Id or Released value throws
				// here, so the stored catalog is left as it was.
				LibraryPackage.ReplaceAll(catalog.Elements("Package").Select(ReadPackage).ToList());
				var notification = catalog.Element("Notification");
				// A missing Notification element saves a null text and a null link.
				PackageLibraryNotificationViewModel.Current.Save(notification?.Attribute("Text")?.Value, notification?.Attribute("Link")?.Value);
				// Cleared only after the catalog and the notification are saved.
				Error = null;
			}
			catch (Exception x)
			{
				Log.Current.Warning(x);
				Error = "The package library couldn't be updated: " + x.Message;
				// On failure the view models aren't reloaded and no approvals are applied; the
				// previous catalog stays.
				return;
			}
			// Outside the try, so failures while reloading or applying approvals propagate instead
			// of being kept in Error. The view models are reloaded before approvals are applied.
			PackageLibraryViewModel.Current.Load();
			AutoDeployApprovalsViewModel.Current.ApplyApprovalPolicies(DateTime.Now);
		}

		/// <summary>Copies the version's install file from the server to the file, creating its folder.</summary>
		public void Download([NotNull] LibraryPackageVersion version, [NotNull] string fileName)
		{
			// Creates the version's folder in the repository if needed.
			Directory.CreateDirectory(Assert.NotNull(Path.GetDirectoryName(fileName)));
			// File is resolved as a relative URI against the server address. For example,
			// files/a.msi next to …/lib/catalog.xml gives …/lib/files/a.msi; an address without a
			// trailing file name needs a trailing slash to keep its last segment.
			using (var source = Network.OpenRead(new Uri(PackageLibrarySettingsViewModel.SavedServerAddress, version.FileName)))
			using (var target = File.Create(fileName))
			{
				source.CopyTo(target);
			}
		}

		[NotNull]
		static LibraryPackage ReadPackage([NotNull] XElement element)
		{
			// A missing Id or Released attribute reads as empty, and parsing then throws, which
			// fails the whole update. Invariant culture keeps the parsing independent of the
			// console's locale.
			var package = new LibraryPackage
			{
				Id = new LibraryPackageId(long.Parse(Text(element, "Id"), CultureInfo.InvariantCulture)),
				Name = Text(element, "Name"),
				Vendor = Text(element, "Vendor"),
				Category = Text(element, "Category"),
				Description = Text(element, "Description"),
				RequiredMode = Text(element, "RequiredMode").AsEnum<LicenseMode>()
			};
			package.Versions.AddRange(element.Elements("Version").Select(item => new LibraryPackageVersion
			{
				Id = new LibraryPackageVersionId(long.Parse(Text(item, "Id"), CultureInfo.InvariantCulture)),
				Version = Text(item, "Version"),
				Released = DateTime.Parse(Text(item, "Released"), CultureInfo.InvariantCulture),
				FileName = Text(item, "File"),
				Parameters = Text(item, "Parameters")
			}));
			package.SortVersions();
			return package;
		}

		[NotNull]
		static string Text([NotNull] XElement element, [NotNull] string name)
		{
			// A missing attribute gives an empty string, never null.
			return element.Attribute(name)?.Value ?? string.Empty;
		}
	}
}
