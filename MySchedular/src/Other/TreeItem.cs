/*
 * Tree view node carrying a typed payload and a link to its parent node.
 */
using System.Windows.Controls;

namespace Other
{
    public class TreeItem<T>: TreeViewItem where T : class
    {
        public TreeItem<T> ParentNode { get; set; }
        public T Data { get; set; }
        public string HelpMsg => "Double click to refresh";
    }
}
