using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using QuabeNix.QuaneVik;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.QuaneVik.Targets;

namespace QuabeNix.Data
{
	/// <summary>
	/// Reads what <see cref="Exporter"/> wrote back into the database: folders with their contents, packages and target lists go
	/// into the given folder, schedules are added; bare targets are returned to be used. Nested packages and linked lists imported together are linked anew.
	/// </summary>
	public static class Importer
	{
		[NotNull]
		static readonly string[] _elementNames = { "Folder", "Package", "TargetList", "Target", "Schedule" };

		/// <summary>Tells whether the file is of a type that holds an export.</summary>
		public static bool IsImportableFileName([CanBeNull] string fileName)
		{
			return fileName.TryGetExtension().EqualsIgnoreCase(".xml");
		}

		/// <summary>Tells whether the element is an export holding items that can be imported.</summary>
		public static bool CanImport([NotNull] XElement xml)
		{
			return xml.Name == Exporter.RootName && xml.Elements().Any(item => _elementNames.Contains(item.Name.LocalName));
		}

		/// <summary>Imports the export file into the folder (null: the root); refuses a file that is not an export.</summary>
		[NotNull]
		public static IList<object> Import([NotNull] string fileName, [CanBeNull] Folder parent)
		{
			if (!IsImportableFileName(fileName))
			{
				throw new InvalidDataException("{0} isn't a file that can be imported.".FormatWith(fileName.TryGetFileName()));
			}
			XElement xml;
			try
			{
				xml = XElement.Load(fileName);
			}
			catch (XmlException x)
			{
				throw new InvalidDataException("{0} isn't a file that can be imported.".FormatWith(fileName.TryGetFileName()), x);
			}
			if (!CanImport(xml))
			{
				throw new InvalidDataException("{0} holds nothing that can be imported.".FormatWith(fileName.TryGetFileName()));
			}
			return Import(xml, parent);
		}

		/// <summary>
		/// Imports the export's items (only those of the element names, when given) into the folder (null: the root) and returns
		/// them: the saved folders, packages and target lists, the targets, and for each item that failed its exception.
		/// </summary>
		[NotNull]
		public static IList<object> Import([NotNull] XElement xml, [CanBeNull] Folder parent, [CanBeNull] IEnumerable<string> elementNames = null)
		{
			var names = (elementNames ?? _elementNames).ToList();
			var packages = new Dictionary<string, PackageViewModel>();
			var targetLists = new Dictionary<string, TargetListViewModel>();
			var imported = new List<object>();
			foreach (var element in xml.Elements().Where(item => names.Contains(item.Name.LocalName)))
			{
				try
				{
					imported.Add(ImportElement(element, parent, packages, targetLists));
				}
				catch (Exception x)
				{
					imported.Add(x);
				}
			}
			Relink(packages, targetLists);
			return imported;
		}

		[NotNull]
		static object ImportElement([NotNull] XElement element, [CanBeNull] Folder parent, [NotNull] Dictionary<string, PackageViewModel> packages, [NotNull] Dictionary<string, TargetListViewModel> targetLists)
		{
			var exportedId = ((string)element.Attribute("Id")).AsString();
			switch (element.Name.LocalName)
			{
				case "Folder":
					var folder = new FolderViewModel(new Folder { Name = ((string)element.Attribute("Name")).AsString(), ParentId = parent?.Id });
					folder.AcceptChanges();
					element.Elements().ForEach(item => ImportElement(item, folder.Model, packages, targetLists));
					return folder.Model;
				case "Package":
					var package = new PackageViewModel(Package.Import(TransferFormat.Json.Parse(element.Value))) { FolderId = parent?.Id };
					package.AcceptChanges();
					if (exportedId.IsNotEmpty())
					{
						packages[exportedId] = package;
					}
					return package.Model;
				case "TargetList":
					var targetList = new TargetListViewModel(TargetList.Import(TransferFormat.Json.Parse(element.Value))) { FolderId = parent?.Id };
					targetList.AcceptChanges();
					if (exportedId.IsNotEmpty())
					{
						targetLists[exportedId] = targetList;
					}
					return targetList.Model;
				case "Target":
					return Target.Import(TransferFormat.Json.Parse(element.Value));
				case "Schedule":
					var schedule = new ScheduleViewModel(Schedule.Import(TransferFormat.Json.Parse(element.Value)));
					schedule.AcceptChanges();
					return schedule.Model;
				default:
					throw new InvalidDataException("Items of type {0} can't be imported.".FormatWith(element.Name.LocalName));
			}
		}

		static void Relink([NotNull] Dictionary<string, PackageViewModel> packages, [NotNull] Dictionary<string, TargetListViewModel> targetLists)
		{
			foreach (var package in packages.Values)
			{
				var steps = package.Model.Definition.Steps.OfType<NestedPackageStep>().Where(item => packages.ContainsKey(item.PackageId.AsString())).ToList();
				steps.ForEach(item => item.PackageId = packages[item.PackageId.AsString()].Id);
				if (steps.Any())
				{
					package.AcceptChanges();
				}
			}
			foreach (var targetList in targetLists.Values)
			{
				var links = targetList.Model.Targets.OfType<TargetTargetList>().Where(item => targetLists.ContainsKey(item.TargetListId.AsString())).ToList();
				links.ForEach(item => item.TargetListId = targetLists[item.TargetListId.AsString()].TargetListId);
				if (links.Any())
				{
					targetList.AcceptChanges();
				}
			}
		}
	}
}
