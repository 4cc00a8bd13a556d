/*
 * Loads two shared images from the application's Images pack resources once, in the static
 * constructor, and exposes them as read-only properties. The icon is read through a resource
 * stream and converted from a System.Drawing icon, while the PNG is decoded straight from its pack
 * URI and frozen. Both loaders catch any exception and return null, so a resource that fails to
 * load leaves its property null.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace QuabeNix.QuaneVik.Resources 
{
  [PublicAPI]
  public static class ConsoleIcons
  {
    #region Constructors

    static ConsoleIcons()
    {
      // Pack URIs and Application.GetResourceStream need a WPF Application object, so one is
      // created when none is running yet.
      if (System.Windows.Application.Current == null)
      {
        new System.Windows.Application();
      }
      _mainIcon = GetIcon("MainIcon.ico");
      _splash3  = GetPng("Splash3.png");
    }

    #endregion

    #region Properties

    [NotNull]
    public static BitmapImage MainIcon
    {
      get
      {
        return _mainIcon;
      }
    }

    [NotNull]
    public static BitmapImage Splash3
    {
      get
      {
        return _splash3;
      }
    }

    #endregion

    #region Methods

    private static BitmapImage GetPng(string name)
    {
      try
      {
        var image = new BitmapImage(GetUri(name));
        // A frozen image is immutable and can be read from any thread.
        image.Freeze();
        
        return image;
      }
      catch (Exception)
      {
        return null;
      }
    }

    private static BitmapImage GetIcon(string name)
    {
      try
      {
        var streamInfo = System.Windows.Application.GetResourceStream(GetUri(name));
        Assert.NotNull(streamInfo);
        using (var stream = streamInfo.Stream)
        using (var icon = new System.Drawing.Icon(stream))
          return icon.ToBitmapImage();
      }
      catch (Exception)
      {
        return null;
      }
    }

    private static Uri GetUri(string name)
    {
      var url = "pack://application:,,,/Images/{0}".FormatWith(name);
      return new Uri(url, UriKind.RelativeOrAbsolute);
    }

    #endregion

    #region Fields

    private static readonly BitmapImage _mainIcon;
    private static readonly BitmapImage _splash3;

    #endregion
  }
}
