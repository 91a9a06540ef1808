/*
 * Declares state shared by the constructor and tab handlers: the controller, a ten-colour palette
 * indexed by set number, and the set-numbering pool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraBars.Docking;
using CIELab3D;
using DevExpress.Utils;
using Selratia.Controls.UI;

namespace Selratia.UI.GamutViewer3D
{
    public partial class GamutViewerForm : RootForm2
    {
        private GamutViewerController gamutViewerController;
        private Color[] defaultColor;
        private Int32 indexCount;
        /// <summary>
        /// Numbers of deleted sets, which NextNumber hands out again before growing indexCount.
        /// </summary>
        private System.Collections.Generic.List<Int32> reusableIndex;

        private const Int32 MaxNumberOfCollections = 10;
        private System.Collections.Generic.List<TabWithControl> collections;
        private Int32 detailViewOldHeight;
        private Int32 detailViewMinHeight;
    }
}
