// Stand-in written for this project: the parts of DevExpress (DevExpress.DataAccess.ObjectBinding) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.DataAccess.ObjectBinding;

public class ObjectDataSource : System.ComponentModel.Component
{
}
