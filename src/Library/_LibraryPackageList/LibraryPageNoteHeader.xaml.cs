/*
 * Header that shows the package library notification. Clicking it opens the link of the current
 * notification.
 */
using QuabeNix.Application;
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Library
{
   partial class LibraryPageNoteHeader
   {
      public LibraryPageNoteHeader()
      {
         InitializeComponent();
      }

      private void Note_OnClick(object sender, RoutedEventArgs e)
      {
         // Any failure, such as a missing notification or link, is shown to the user as a warning
         // instead of propagating out of the click.
         try
         {
            Prompt.ShowWaitPointer();
            Documentation.OpenUrl(PackageLibraryNotificationViewModel.Current.Link);
         }
         catch (System.Exception ex)
         {
            Prompt.Warning(ex);
         }
      }
   }
}
