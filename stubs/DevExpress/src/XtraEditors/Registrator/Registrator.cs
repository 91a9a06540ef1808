// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.Registrator) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Registrator;

public class EditorRegistrationInfo
{
}

public class EditorClassInfo
{
}

public class UserRepositoryItemAttribute : Attribute
{
}
