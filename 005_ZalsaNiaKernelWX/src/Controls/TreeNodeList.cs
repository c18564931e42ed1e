/*
 * Holds a tree-node list type built on the kernel's generic list, plus an empty TreeNode subclass
 * with no members of its own.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Extensions;

namespace ZalsaNia.Kernel.WX.Controls
{
    public sealed class TreeNodeList : ZalsaNia.Kernel.SX.Collections.Generic.List<TreeNode>
    {
        public TreeNodeList() { }

        public TreeNodeList(int inCapacity) : base(inCapacity) { }

        /// <summary>
        /// Copies from inOriginal through the base constructor, passing false as its second
        /// argument.
        /// </summary>
        public TreeNodeList(TreeNodeList inOriginal) : base(inOriginal, false) { }
    }

    public sealed class DummyChildTreeNode : TreeNode
    {
        public DummyChildTreeNode() { }
    }
}
