// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraTreeList.Nodes) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes;

public class TreeListNode
{
}
