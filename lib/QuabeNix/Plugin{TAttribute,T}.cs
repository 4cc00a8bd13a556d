using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QuabeNix
{
	/// <summary>A plug-in: a class of the loaded assemblies that is a <typeparamref name="T"/> and is marked with a <typeparamref name="TAttribute"/>.</summary>
	public sealed class Plugin<TAttribute, T>
		where TAttribute : Attribute
	{
		[NotNull]
		readonly Lazy<T> _instance;

		Plugin([NotNull] TAttribute attribute, [NotNull] Type type)
		{
			Attribute = attribute;
			Type = type;
			_instance = new Lazy<T>(() => type.Construct<T>());
		}

		/// <summary>The attribute that marks the class.</summary>
		[NotNull]
		public TAttribute Attribute { get; }

		/// <summary>The class.</summary>
		[NotNull]
		public Type Type { get; }

		/// <summary>An instance of the class, made on first use through its parameterless constructor.</summary>
		[NotNull]
		public T Instance => _instance.Value;

		/// <summary>Finds every plug-in in the loaded assemblies: one for each marking attribute of each non-abstract class.</summary>
		[NotNull]
		public static IEnumerable<Plugin<TAttribute, T>> GetAll()
		{
			return LoadedTypes.Using(typeof(TAttribute).Assembly)
				.Where(type => !type.IsAbstract && typeof(T).IsAssignableFrom(type))
				.SelectMany(type => type.GetCustomAttributes<TAttribute>(false).Select(attribute => new Plugin<TAttribute, T>(attribute, type)))
				.ToList();
		}
	}
}
