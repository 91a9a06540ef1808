// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.Repository) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository;

public class RepositoryItem : System.ComponentModel.Component
{
}

public class RepositoryItemTextEdit : RepositoryItem
{
}

public class RepositoryItemButtonEdit : RepositoryItemTextEdit
{
}

public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
{
}

public class RepositoryItemCalcEdit : RepositoryItemButtonEdit
{
}

public class RepositoryItemComboBox : RepositoryItemButtonEdit
{
}

public class RepositoryItemImageComboBox : RepositoryItemComboBox
{
}

public class RepositoryItemColorEdit : RepositoryItemButtonEdit
{
}

public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
{
}

public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
{
}

public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
{
}

public class RepositoryItemCheckEdit : RepositoryItem
{
}

public class RepositoryItemPictureEdit : RepositoryItem
{
}

public class RepositoryItemProgressBar : RepositoryItem
{
}
