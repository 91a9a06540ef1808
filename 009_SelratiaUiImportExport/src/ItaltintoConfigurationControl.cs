/*
 * Configures an Italtinto export from a can selection capped at six cans and two output-format
 * check boxes, both ticked by default. CanList and CanDictionary pass through to the can control.
 * When the can control reports a size change, this control grows or shrinks by the same offset so
 * the panel keeps fitting it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors;
using Selratia.Domain.DbEntities.TintingAggregate;
using log4net;

namespace Selratia.Ui.ImportExport
{
        public partial class ItaltintoConfigurationControl : XtraUserControl
        {
            #region Global values
            private List<CanData> canList;
            #endregion

            #region Public properties
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public List<CanData> CanList
            {
                get
                {
                    return canSelectionControl.CanList;
                }
                set
                {
                    canList = value;
                    // Null or empty lists are not forwarded, so the can control keeps its previous
                    // cans and the CanList getter still returns them.
                    if (null != canList && 0 < canList.Count)
                    {
                        canSelectionControl.CanList = canList;
                    }
                }
            }
            #endregion

            #region Constructor
            public ItaltintoConfigurationControl()
            {
                InitializeComponent();
                canSelectionControl.ControlSizeChanged += new ControlSizeEventHandler(OnCanControlSizeChanged);
                // Both output formats start selected, so a caller that never touches the boxes
                // gets both files.
                checkEditProFile.Checked = true;
                checkEditExcelFile.Checked = true;
                // Replaces the designer value of -1 with a limit of six cans.
                canSelectionControl.MaxAmountOfCans = 6;
            }

            private void OnCanControlSizeChanged(object sender, ControlSizeEventArgs e)
            {
                // The can control is the only child that resizes, so its offset is simply added to
                // this control's size.
                this.Height += e.OffsetY;
                this.Width += e.OffsetX;
            }

            #endregion

            #region Properties
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public Dictionary<CanData, bool> CanDictionary
            {
                get
                {
                    return canSelectionControl.CanDictionary;
                }
            }
            #endregion         

            #region Methods
            public bool CheckEditProFile()
            {
                // Returns false if the field is null; otherwise it returns the check state.
                return (null != checkEditProFile && checkEditProFile.Checked);
            }
            public bool CheckEditExcelFile()
            {
                return (null != checkEditExcelFile && checkEditExcelFile.Checked);
            }
            #endregion
        }
}
