using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace QuabeNix.Fonts
{
	/// <summary>Converts an icon key (an <see cref="IconKey"/> or its text) to the image found under it in the resources of <see cref="Control"/>.</summary>
	public sealed class IconKeyToImageSourceConverter : IValueConverter
	{
		/// <summary>The control whose resources (and the application's) hold the images.</summary>
		[CanBeNull]
		public FrameworkElement Control { get; set; }

		/// <inheritdoc />
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is ImageSource image)
			{
				return image;
			}
			var key = value.AsString();
			if (key.IsEmpty())
			{
				return null;
			}
			return Control?.TryFindResource(key) as ImageSource ?? System.Windows.Application.Current?.TryFindResource(key) as ImageSource;
		}

		/// <summary>Nothing is written back.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
