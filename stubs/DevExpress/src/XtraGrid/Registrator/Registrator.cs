// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Registrator) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Registrator;

public class GridInfoRegistrator
{
}

public class InfoCollection
{
}
