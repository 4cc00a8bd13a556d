using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuabeNix.Bars
{
	/// <summary>The program's menu item, in a menu, a tool bar or a context menu: a text and an icon image.</summary>
	public class AAMenuItem : MenuItem
	{
		/// <summary>The text shown (an underscore marks the access key).</summary>
		[NotNull]
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
			"Text", typeof(string), typeof(AAMenuItem), new FrameworkPropertyMetadata(null, (d, e) => ((AAMenuItem)d).Header = e.NewValue));

		[CanBeNull]
		ImageSource _icon;

		/// <summary>The text shown.</summary>
		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		/// <summary>The icon shown beside the text.</summary>
		[CanBeNull]
		public new ImageSource Icon
		{
			get => _icon;
			set
			{
				_icon = value;
				base.Icon = value == null ? null : new Image { Source = value, Width = 16, Height = 16 };
			}
		}
	}
}
