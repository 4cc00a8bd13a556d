/*
 * An attribute ties a page type to the control class that shows it, and GetControlType finds that
 * control through a static map built from every plugin carrying the attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// Marks a control as the one that displays pages of the given type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	[MeansImplicitUse]
	sealed class PageControlAttribute : Attribute
	{
		/// <summary>
		/// Keyed by page type, so two controls naming the same type make ToDictionary throw on
		/// first use.
		/// </summary>
		static readonly Dictionary<Type, Type> _controlTypes = Plugin<PageControlAttribute, FrameworkElement>.GetAll().ToDictionary(item => Assert.NotNull(item).Attribute.ItemType, item => Assert.NotNull(item).Type);
		readonly Type _itemType;

		public PageControlAttribute(Type itemType)
		{
			_itemType = itemType;
		}

		public Type ItemType
		{
			get { return _itemType; }
		}

		internal static Type GetControlType([NotNull] object page)
		{
			// Lookup uses the page's exact runtime type, not its base types.
			return _controlTypes.GetValue(page.GetType());
		}
	}
}
