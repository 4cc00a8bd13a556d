// Stand-in for DevExpress WPF controls: makes the control of each kind of bar item link.
using System;
using System.Windows;

namespace DevExpress.Xpf.Bars
{
	/// <summary>Knows, for each link type, how to make the control showing such a link.</summary>
	public class BarItemLinkControlCreator
	{
		/// <summary>The creator used by the bars.</summary>
		public static BarItemLinkControlCreator Default { get; } = new BarItemLinkControlCreator();

		/// <summary>Registers how the controls of links of <paramref name="linkType"/> (of <paramref name="controlType"/>) are made
		/// (the stand-in's bars show no links, so nothing is kept).</summary>
		public void RegisterObject(Type linkType, Type controlType, Func<BarItemLink, FrameworkElement> create)
		{
		}
	}
}
