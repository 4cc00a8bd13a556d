/*
 * Keeps a shared most-recent-first list of imported text files and persists it through UISettings.
 * The static constructor loads the list once from the stored values, and each menu instance shows
 * that same list as its items. AddFile moves a file to the top, trims the list and writes every
 * slot back. The menu's visibility follows the item count.
 */
using System;
using System.Linq;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.Diagnostics;
using QuabeNix.General;

namespace QuabeNix.QuaneVik.Commands {
    public class ImportFileRecentMenu : MenuBarMenu {
        /// <summary>
        /// Shared by every instance, so all Recent menus show one list and an AddFile call updates
        /// them together.
        /// </summary>
        private static readonly ViewModelList<ImportFileRecentMenuItem> _items = new ViewModelList<ImportFileRecentMenuItem>();
        private static readonly UISettings _settings = new UISettings(typeof(ImportFileRecentMenu));

        /// <summary>
        /// Value names are sorted so that File00, File01 and so on load back in most-recent-first
        /// order, and empty values are dropped. If a read throws, the error is only logged at debug
        /// level and the entries added before it stay in the list.
        /// </summary>
        static ImportFileRecentMenu() {
            try {
                _settings.GetValueNames()
                    .OrderBy(item => item)
                    .Select(item => _settings.ReadString(item, string.Empty))
                    .Where(item => item.IsNotEmpty())
                    .ForEach(item => _items.Add(new ImportFileRecentMenuItem(item)));
            }
            catch (Exception e) {
                Log.Current.Debug(e);
            }
        }

        public ImportFileRecentMenu() {
            Text = "_Recent Text Files";
            ItemsSource = _items;

            // Binds to this menu's own ItemsSource.Count, so visibility changes as files are added
            // or removed.
            SetBinding(VisibilityManager.IsVisibleProperty,
                       new Binding("ItemsSource.Count") {
                           Source = this,
                           Converter = StandardConverters.IntegerToBooleanConverter
                       });
        }

        public static void AddFile(string fileName) {
            // The match ignores case, so importing a file again moves it to the top instead of
            // adding a duplicate.
            _items.RemoveWhere(item => item.CommandParameter.ToString().EqualsIgnoreCase(fileName));

            _items.Insert(0, new ImportFileRecentMenuItem(fileName));

            // Caps the list at 20 by dropping the oldest entries from the end.
            while(_items.Count > 20) {
                _items.RemoveAt(_items.Count - 1);
            }

            // Rewrites each slot from index 0 so the stored order matches the list. The two-digit
            // key keeps string sorting equal to numeric order: "File02" sorts before "File10",
            // whereas "File2" would sort after it.
            for(int i = 0; i < _items.Count; i++) {
                _settings.WriteString("File{0:00}".FormatWith(i), _items[i].CommandParameter.ToString());
            }
        }
    }
}
