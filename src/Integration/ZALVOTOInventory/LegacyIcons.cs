using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using QuabeNix.Resources;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
    [PublicAPI]
    public static class LegacyIcons
    {
        private static readonly BitmapImage _adCollection;
        private static readonly BitmapImage _adCollectionRoot;
        private static readonly BitmapImage _adGroups;
        private static readonly BitmapImage _collectionLibrary;
        private static readonly BitmapImage _computer;
        private static readonly BitmapImage _dynamicCollection;
        private static readonly BitmapImage _libraryCollection;
        private static readonly BitmapImage _sharedDatabases;
        private static readonly BitmapImage _staticCollection;

        /// <summary>
        /// An Application is created when none exists, so pack URIs resolve and
        /// Application.Current.Resources is available, for example when loaded outside the running
        /// program.
        /// </summary>
        static LegacyIcons()
        {
            if (System.Windows.Application.Current == null) { new System.Windows.Application(); }

            // GetPng stores null for any image that fails to load.
            _adCollection = GetPng("ADCollection.png");
            _adCollectionRoot = GetPng("ADCollectionRoot.png");
            _adGroups = GetPng("ADGroups.png");
            _collectionLibrary = GetPng("CollectionLibrary.png");
            _computer = GetPng("Computer.png");
            _dynamicCollection = GetPng("DynamicCollection.png");
            _libraryCollection = GetPng("LibraryCollection.png");
            _sharedDatabases = GetPng("SharedDatabases.png");
            _staticCollection = GetPng("StaticCollection.png");

            // Registered under "ZALVOTOInventory-Icon-" keys for lookup from markup. ADGroups is
            // reachable only through its property.
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-ADCollection"] = ADCollection;
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-ADCollectionRoot"] = ADCollectionRoot;
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-CollectionLibrary"] = CollectionLibrary;
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-Computer"] = Computer;
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-DynamicCollection"] = DynamicCollection;
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-LibraryCollection"] = LibraryCollection;
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-SharedDatabases"] = SharedDatabases;
            System.Windows.Application.Current.Resources["ZALVOTOInventory-Icon-StaticCollection"] = StaticCollection;
        }

        [NotNull]
        public static BitmapImage ADCollection
        {
            get { return _adCollection; }
        }

        [NotNull]
        public static BitmapImage ADCollectionRoot
        {
            get { return _adCollectionRoot; }
        }

        [NotNull]
        public static BitmapImage ADGroups
        {
            get { return _adGroups; }
        }

        [NotNull]
        public static BitmapImage CollectionLibrary
        {
            get { return _collectionLibrary; }
        }

        [NotNull]
        public static BitmapImage Computer
        {
            get { return _computer; }
        }

        [NotNull]
        public static BitmapImage DynamicCollection
        {
            get { return _dynamicCollection; }
        }

        [NotNull]
        public static BitmapImage LibraryCollection
        {
            get { return _libraryCollection; }
        }

        [NotNull]
        public static BitmapImage SharedDatabases
        {
            get { return _sharedDatabases; }
        }

        [NotNull]
        public static BitmapImage StaticCollection
        {
            get { return _staticCollection; }
        }

        private static BitmapImage GetPng(string name)
        {
            try
            {
                var image = new BitmapImage(GetUri(name));
                // Frozen images are immutable and can be used from any thread.
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads an .ico resource through System.Drawing and converts it. Any failure, including a
        /// missing resource stream, returns null.
        /// </summary>
        private static BitmapImage GetIcon(string name)
        {
            try
            {
                var stream = System.Windows.Application.GetResourceStream(GetUri(name));
                Assert.NotNull(stream);
                using (var iconStream = stream.Stream)
                using (var icon = new Icon(iconStream))
                    return icon.ToBitmapImage();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Uri GetUri([NotNull] string name)
        {
            var path = "pack://application:,,,/Integration/ZALVOTOInventory/LegacyIcons/{0}".FormatWith(name);
            return new Uri(path, UriKind.RelativeOrAbsolute);
        }
    }
}
