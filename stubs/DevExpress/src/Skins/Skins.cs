// Stand-in written for this project: the parts of DevExpress (DevExpress.Skins) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Skins;

public class SkinManager
{
}

public class CommonSkins
{
}

public interface ISkinProvider
{
}

public class Skin
{
}

public class SkinElement
{
}

public class SkinImage
{
}
