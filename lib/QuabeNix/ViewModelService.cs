using System.Linq;
using System.Reflection;

namespace QuabeNix
{
	/// <summary>Services for the program's view models.</summary>
	public sealed class ViewModelService
	{
		const BindingFlags StaticMethods = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		bool _areEventListenersInitialized;

		ViewModelService()
		{
		}

		/// <summary>The program's view model service.</summary>
		[NotNull]
		public static ViewModelService Current { get; } = new ViewModelService();

		/// <summary>Calls, once, every static method of the loaded assemblies marked with <see cref="ViewModelEventInitializerAttribute"/>.</summary>
		public void InitializeEventListeners()
		{
			if (_areEventListenersInitialized)
			{
				return;
			}
			_areEventListenersInitialized = true;
			var initializers = LoadedTypes.Using(typeof(ViewModelEventInitializerAttribute).Assembly)
				.SelectMany(type => type.GetMethods(StaticMethods))
				.Where(method => method.IsDefined(typeof(ViewModelEventInitializerAttribute), false))
				.ToList();
			foreach (var initializer in initializers)
			{
				initializer.Invoke(null, null);
			}
		}
	}
}
