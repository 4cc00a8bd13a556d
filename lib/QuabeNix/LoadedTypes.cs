using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QuabeNix
{
	/// <summary>Finds types in the assemblies loaded in the program.</summary>
	static class LoadedTypes
	{
		/// <summary>Every type of the loaded assemblies that can use <paramref name="assembly"/> (it and those that reference it).</summary>
		[NotNull]
		public static IEnumerable<Type> Using([NotNull] Assembly assembly)
		{
			var name = assembly.GetName().FullName;
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(item => !item.IsDynamic && (item == assembly || item.GetReferencedAssemblies().Any(reference => reference.FullName == name)))
				.SelectMany(GetTypes);
		}

		[NotNull]
		static IEnumerable<Type> GetTypes([NotNull] Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException x)
			{
				return x.Types.Where(type => type != null);
			}
		}
	}
}
