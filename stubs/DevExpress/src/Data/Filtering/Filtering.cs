// Stand-in written for this project: the parts of DevExpress (DevExpress.Data.Filtering) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Data.Filtering;

public class CriteriaOperator
{
}

public class CriteriaCompilerException : System.Exception
{
}
