/*
 * Declares a selected-objects collection type for main tree nodes, adding no members of its own.
 */
using System.Windows;
using QuabeNix;
using QuabeNix.General;
using QuabeNix.MainTree;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik
{
    public class SelectedMainTreeNodesCollection : TableGridSelectedObjects<MainTreeNode>
    {
    }
}
