// Stand-in for DevExpress WPF controls: makes the control of each kind of bar item link.
using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Xpf.Bars
{
	/// <summary>Knows, for each link type, how to make the control showing such a link.</summary>
	public class BarItemLinkControlCreator
	{
		private readonly Dictionary<Type, Func<BarItemLink, FrameworkElement>> _creators = new Dictionary<Type, Func<BarItemLink, FrameworkElement>>();

		/// <summary>The creator used by the bars.</summary>
		public static BarItemLinkControlCreator Default { get; } = new BarItemLinkControlCreator();

		/// <summary>Registers how the controls of links of <paramref name="linkType"/> (of <paramref name="controlType"/>) are made.</summary>
		public void RegisterObject(Type linkType, Type controlType, Func<BarItemLink, FrameworkElement> create)
		{
			_creators[linkType] = create;
		}

		/// <summary>Makes the control of a link with the creator registered for its type or nearest base type, or null.</summary>
		public FrameworkElement Create(BarItemLink link)
		{
			for (var type = link.GetType(); type != null; type = type.BaseType)
			{
				Func<BarItemLink, FrameworkElement> create;
				if (_creators.TryGetValue(type, out create))
				{
					return create(link);
				}
			}

			return null;
		}
	}
}
