/*
 * Declares the selected-objects collection type for retry queue package view models, adding no
 * members.
 */
using QuabeNix.DevEx;
namespace QuabeNix.QuaneVik
{
    public class RetryQueuePackageCollection : TableGridSelectedObjects<RetryQueuePackageViewModel>
    {
    }
}
