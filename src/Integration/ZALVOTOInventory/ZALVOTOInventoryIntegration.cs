/*
 * Provides the entry points for browsing inventory collections and computers, and registers the
 * installation's icons as application resources. The first use of the class triggers the static
 * constructor, which loads icon files on a background thread. Each icon is frozen and added to the
 * resources on the UI dispatcher, under "ZALVOTOInventory-Icon-" plus its file name. Both browse
 * methods show a wait pointer and check the installation first. If it is missing they show
 * NotInstalledWindow and return null, which is the same result as a cancelled dialog. Otherwise
 * they open a selection dialog and return the underlying models.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik.Integration;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
    internal static class ZALVOTOInventoryIntegration
    {
        static ZALVOTOInventoryIntegration()
        {
            Threads.StartBackgroundThread(InitializeIcons, "Initialize Inventory Icons");
        }

        private static void AddIcon(string file)
        {
            try
            {
                AddIcon(Path.GetFileNameWithoutExtension(file), new BitmapImage(new Uri(file, UriKind.Absolute)));
            }
            catch (NotSupportedException err)
            {
                Log.Current.Warning(err);
            }
        }

        private static void AddIcon(string name, [NotNull] Freezable icon)
        {
            // For example, the file "Icon-StockX.ico" gives the name "Icon-StockX", which becomes
            // "StockX" here and then the resource key "ZALVOTOInventory-Icon-StockX".
            if (name.StartsWithIgnoreCase("Icon-"))
                name = name.Substring(5);

            name = "ZALVOTOInventory-Icon-" + name;

            // The image is created on the background thread, so it must be frozen before the UI
            // thread can use it.
            if (icon.CanFreeze)
                icon.Freeze();

            // Application resources belong to the UI thread, so the assignment is marshalled
            // through the dispatcher.
            App.Current.Dispatcher.SafeInvoke(() => App.Current.Resources[name] = icon);
        }

        public static ZALVOTOInventoryCollection BrowseCollection()
        {
            Prompt.ShowWaitPointer();
            if (!TestInstalled())
                return null;

            try
            {
                var collection = SelectCollectionWindow.SelectCollection();
                return collection == null ? null : collection.Model;
            }
            catch (System.Windows.Markup.XamlParseException err)
            {
                // A XAML parse failure wraps the real error, so the inner exception is rethrown
                // when there is one.
                throw err.InnerException ?? err;
            }
        }

        public static IEnumerable<ZALVOTOInventoryComputer> BrowseComputers()
        {
            Prompt.ShowWaitPointer();
            if (!TestInstalled())
                return null;

            try
            {
                var selected = BrowseComputersWindow.BrowseComputers();
                // The selection is copied into a list of models, so the result does not depend on
                // the closed dialog.
                return selected == null ? null : selected.Select(item => item.NotNull().Model).ToList();
            }
            catch (System.Windows.Markup.XamlParseException err)
            {
                throw err.InnerException ?? err;
            }
        }

        private static void InitializeIcons()
        {
            try
            {
                var lazyObject = LegacyIcons.ADCollection;
                if (ZALVOTOInventoryInstallation.Current.IsInstalled)
                {
                    var iconFolder = ZALVOTOInventoryInstallation.Current.IconFolder;
                    if (iconFolder.IsNotEmpty() && Directory.Exists(iconFolder))
                    {
                        // The stock .ico files are registered first, then every .png in the same
                        // folder.
                        Directory.GetFiles(iconFolder, "Icon-Stock*.ico").ForEach(AddIcon);
                        Directory.GetFiles(iconFolder, "*.png").ForEach(AddIcon);
                    }
                }
            }
            catch (Exception err)
            {
                Log.Current.Error(err);
            }
        }

        private static bool TestInstalled()
        {
            if (!ZALVOTOInventoryInstallation.Current.IsInstalled)
            {
                new NotInstalledWindow().ShowDialog(App.ActiveWindow);
                return false;
            }

            return true;
        }
    }
}
