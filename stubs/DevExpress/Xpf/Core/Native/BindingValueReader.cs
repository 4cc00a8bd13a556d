// Stand-in for DevExpress WPF controls: reads a column binding's value for a row, built on WPF's own bindings.
using System.Windows;
using System.Windows.Data;

namespace DevExpress.Xpf.Core.Native
{
	/// <summary>Evaluates a binding against a given source object, outside any visual tree.</summary>
	internal static class BindingValueReader
	{
		private static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
			"Value",
			typeof(object),
			typeof(BindingValueReader));

		/// <summary>The value <paramref name="binding"/> gives for <paramref name="source"/> (path, converter and parameter applied).</summary>
		public static object Read(BindingBase binding, object source)
		{
			var original = binding as Binding;
			if (original == null || source == null)
			{
				return null;
			}

			var copy = new Binding
			{
				Path = original.Path,
				Converter = original.Converter,
				ConverterParameter = original.ConverterParameter,
				ConverterCulture = original.ConverterCulture,
				Source = source,
				Mode = BindingMode.OneWay
			};
			var target = new DependencyObject();
			BindingOperations.SetBinding(target, ValueProperty, copy);
			var value = target.GetValue(ValueProperty);
			BindingOperations.ClearBinding(target, ValueProperty);
			return value == DependencyProperty.UnsetValue ? null : value;
		}
	}
}
