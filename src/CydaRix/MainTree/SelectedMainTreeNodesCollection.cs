using System.Windows;
using QuabeNix;
using QuabeNix.General;
using QuabeNix.Library;
using QuabeNix.MainTree;
using QuabeNix.Remote.QuaneVik;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik
{
    public class SelectedMainTreeNodesCollection : TableGridSelectedObjects<MainTreeNode>
    {
    }
}
