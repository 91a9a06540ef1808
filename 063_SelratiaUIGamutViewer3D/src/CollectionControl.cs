/*
 * A collection panel that forwards nearly every user action to the shared GamutViewerController,
 * passing its own tabWithControl so the controller knows which collection to act on. The
 * controller pushes data back through public methods: RefreshDataGrid, UpdateText and the three
 * Refresh* list methods, which have event-handler signatures so they can be subscribed to change
 * notifications. BlockSlotChange is the one piece of shared state. While it is set, the geometry,
 * specular and instrument combo boxes stop reporting slot changes, and RefreshComboBox sets it
 * while rebinding. Creating and deleting a collection are announced to outside listeners through
 * the OnNewCollection and OnDeleteCollection events.
 */
using C5.Windows.Utils;
using Selratia.Controls.UI;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.UI.GamutViewer3D
{
    public partial class CollectionControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// While true, comboBoxSlot_SelectedIndexChanged does not call ToChangeSlot. It is internal
        /// so other code in the assembly can hold slot changes back while it fills or adjusts the
        /// combo boxes.
        /// </summary>
        internal bool BlockSlotChange = false;
        private GamutViewerController gamutViewerController;
        /// <summary>
        /// The key passed on every controller call. It ties this panel to its collection for the
        /// control's whole lifetime.
        /// </summary>
        private TabWithControl tabWithControl;
        public int Id;
        public int ColorAlpha;

        /// <summary>
        /// Exposes the group box that holds the standards grid and its add, clear and unselect
        /// buttons.
        /// </summary>
        public DevExpress.XtraEditors.GroupControl GroupControl
        {
            get { return groupControlStandardsScan; }
        }

        public void AddEventListenerNew(NewCollection selectionHandler)
        {
            OnNewCollection += selectionHandler;
        }

        public void AddEventListenerDelete(DeleteCollection selectionHandler)
        {
            OnDeleteCollection += selectionHandler;
        }

        /// <summary>
        /// InitializeComponent must run before the menu items are added, because it creates
        /// screenshotButton. Each menu item gets a fresh sequential Guid as its id and a localized
        /// caption.
        /// </summary>
        public CollectionControl(GamutViewerController gamutViewerController, TabWithControl tabWithControl)
        {
            InitializeComponent();
            this.gamutViewerController = gamutViewerController;
            this.tabWithControl = tabWithControl;

            BlockSlotChange = false;
            var l = Literals.Instance;
            screenshotButton.AddMenuItem(SequentialGuidCreator.NewGuid(), l.GetLiteral("SCREENSHOT_TO_CLIPBOARD"),
                SaveImageToClipboard);
            screenshotButton.AddMenuItem(SequentialGuidCreator.NewGuid(), l.GetLiteral("SCREENSHOT_TO_FILE"), SaveImageToFile);
        }

        /// <summary>
        /// Hidden keeps the designer from serializing this value. The state lives only in
        /// buttonDelete.Enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DeleteButtonEnabled
        {
            get { return this.buttonDelete.Enabled; }
            set { this.buttonDelete.Enabled = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AddCollectionButtonEnabled
        {
            get { return this.buttonNewCollection.Enabled; }
            set { this.buttonNewCollection.Enabled = value; }
        }


        private void buttonAddStandard_Click(object sender, EventArgs e)
        {
            gamutViewerController.ToStandardSelection(tabWithControl);
        }

        public void RefreshDataGrid(object sender, EventArgs e)
        {
            gridViewStandards.RefreshData();
        }
      

        /// <summary>
        /// Only raises the event. This control does not create a collection itself, and nothing
        /// happens when no listener is attached.
        /// </summary>
        private void buttonNewCollection_Click(object sender, EventArgs e)
        {
            if (OnNewCollection != null)
            {
                OnNewCollection();
            };
        }

        /// <summary>
        /// The controller removes the collection first. Listeners are notified afterwards and
        /// receive this control so they can take it off the UI.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            gamutViewerController.Delete(tabWithControl);
            OnDeleteCollection?.Invoke(this);            
        }

        /// <summary>
        /// Acts on the focused row, not on the button's own event data. A negative data-source
        /// index means the row has no backing record, so the controller never receives such a
        /// handle. The controller receives the view row handle, not the data-source index.
        /// </summary>
        private void repositoryItemButtonEdit1_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var row = this.gridViewStandards.FocusedRowHandle;
            if (this.gridViewStandards.GetDataSourceRowIndex(row) < 0)
            {// footer records
                return;
            }
            gamutViewerController.RemoveRow(tabWithControl, row);            
        }

        private void checkEditShowHull_CheckedChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToSetVisibilityOfHull(this.tabWithControl, this.checkEditShowHull.Checked);
        }

        private void checkEditShowPoints_CheckedChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToSetVisibilityOfPointCloud(this.tabWithControl, this.checkEditShowPoints.Checked);
        }

        private void colorEdit1_ColorChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToChangeColor(this.tabWithControl, this.colorChooser.Color);
        }

        private void textEdit1_EditValueChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToChangeName(this.tabWithControl, this.textEditName.Text);
        }

        public void UpdateText(string s)
        {
            this.textEditName.Text = s;
        }

        /// <summary>
        /// Only the color-preview column is drawn by hand. Every other column keeps the grid's
        /// default drawing.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column != this.colColorPreview)
            {
                return;
            }
            
            DevExpressHelperWin.DrawColorPreview(e);
        }



        /// <summary>
        /// Hit-tests the release point. Clicks on empty space or anywhere without a column return
        /// early, and only a click inside a row cell syncs the controller's selection with the
        /// grid.
        /// </summary>
        private void gridControlStandards_MouseUp(object sender, MouseEventArgs e)
        {
           
            
                var hit = gridViewStandards.CalcHitInfo(new Point(e.X, e.Y));
                if (sender == null || hit == null || hit.Column == null || hit.Column.Name == null)
                {
                    return;
                }

            if (hit.InRowCell)
            {
                gamutViewerController.ToSetSelectionFromGrid(tabWithControl);
            }
        }

        /// <summary>
        /// Senders that are not IObservableList&lt;string&gt; are ignored. The change details in e
        /// are not read, and the whole list is rebound.
        /// </summary>
        public void RefreshGeometries(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is IObservableList<string>)
            {
                IObservableList<string> datasource = (IObservableList<string>)sender;
                RefreshComboBox(this.comboBoxGeometry, datasource);
            }
        }

        public void RefreshSpeculars(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is IObservableList<string>)
            {
                IObservableList<string> datasource = (IObservableList<string>)sender;
                RefreshComboBox(this.comboBoxSpecular, datasource);
            }
        }

        public void RefreshInsturmentTypes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is IObservableList<string>)
            {
                IObservableList<string> datasource = (IObservableList<string>)sender;
                RefreshComboBox(this.comboBoxInstrumentType, datasource);
            }
        }

        /// <summary>
        /// selectFirstItem is computed before clearing, since clearing resets both SelectedIndex
        /// and Items. Example: three items with index 1 selected, and the list grows to four, so
        /// index 0 is selected. The same three items rebound keeps no forced selection. DataSource
        /// is nulled before Items.Clear because WinForms rejects changes to Items while a
        /// DataSource is bound. The previous flag value is restored rather than set to false, so a
        /// caller that had already blocked slot changes stays blocked. The later SelectedIndex
        /// assignments run after the restore, so they reach ToChangeSlot unless the caller blocked
        /// it.
        /// </summary>
        private void RefreshComboBox(ComboBox comboBox, IObservableList<string> dataSource)
        {
            bool selectFirstItem = comboBox.SelectedIndex == -1 || dataSource.Count > comboBox.Items.Count;
            bool b = BlockSlotChange;            
            BlockSlotChange = true;
            comboBox.SelectedIndex = -1;
            comboBox.DataSource = null;
            comboBox.Items.Clear();            
            comboBox.DataSource = dataSource;            
            BlockSlotChange = b;
            
            if (dataSource.Count > 0)
            {
                if (selectFirstItem)
                {
                    comboBox.SelectedIndex = 0;
                }
                
            }
            else
            {
                comboBox.SelectedIndex = -1;
            }
            
            
        }

        /// <summary>
        /// Turns the focused-cell, focused-row and hidden-selection highlighting on or off together
        /// with the focus rectangle. Passing false returns to the designer's initial None style.
        /// </summary>
        public void SetGridFocusEnabled(bool value)
        {
            gridViewStandards.OptionsSelection.EnableAppearanceFocusedCell = value;
            gridViewStandards.OptionsSelection.EnableAppearanceFocusedRow = value;
            gridViewStandards.OptionsSelection.EnableAppearanceHideSelection = value;
            if (value)
            {
                gridViewStandards.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            }
            else
            {
                gridViewStandards.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            }
            
        }

        /// <summary>
        /// Shared by the geometry, specular and instrument-type combo boxes. Any one of them
        /// changing triggers the same slot update.
        /// </summary>
        private void comboBoxSlot_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!BlockSlotChange)
            {
                gamutViewerController.ToChangeSlot(tabWithControl);
            }
        }



        /// <summary>
        /// The row text color is asked from the controller for each row handle on every styling
        /// pass, so it follows controller state without a separate refresh.
        /// </summary>
        private void gridViewStandards_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            e.Appearance.ForeColor = gamutViewerController.GetForegroundColor(tabWithControl, e.RowHandle);
        }


    
        /// <summary>
        /// Unlike the slot combo boxes, this handler has no BlockSlotChange check, so programmatic
        /// index changes also reach the controller.
        /// </summary>
        private void comboBoxIlluminant_SelectedIndexChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToChangeIlluminant(tabWithControl);
        }

        private void comboBoxObserver_SelectedIndexChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToChangeObserver(tabWithControl);
        }

        private void checkEditColorTravel_CheckedChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToSetShowColorTravel(tabWithControl, checkEditColorTravel.Checked);
        }

        private void unselect_Click(object sender, EventArgs e)
        {
            gamutViewerController.ToRemoveSelection(tabWithControl);
            
        }

        private void SaveImageToClipboard(object sender, SimpleButtonPressedEventArgs e)
        {
            gamutViewerController.ToCopyScreenshotToClipboard();
        }

        private void SaveImageToFile(object sender, SimpleButtonPressedEventArgs e)
        {
            gamutViewerController.ToSaveScreenshotToFile();
        }

        private void checkEditUseTrueColor_CheckedChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToSetUseTrueColorHull(tabWithControl, checkEditUseTrueColorHull.Checked);
        }



        private void checkEditUseTrueColorPoints_CheckedChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToSetUseTrueColorPoints(tabWithControl, checkEditUseTrueColorPoints.Checked);
        }

        private void buttonCalculateCost_Click(object sender, EventArgs e)
        {
            gamutViewerController.ToCalculateCost(tabWithControl);
        }

        /// <summary>
        /// Any key release syncs the grid selection to the controller, including navigation keys
        /// that move focus between rows.
        /// </summary>
        private void gridControlStandards_KeyUp(object sender, KeyEventArgs e)
        {
            gamutViewerController.ToSetSelectionFromGrid(tabWithControl);
        }

        /// <summary>
        /// Handler for clearButton. It asks the controller to empty this tab's collection.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            gamutViewerController.ToClearCollection(tabWithControl);
        }

        private void labelControlAngle_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The angle combo box drives ToChangeSequence, not a slot change, so BlockSlotChange does
        /// not affect it.
        /// </summary>
        private void comboBoxAngle_SelectedIndexChanged(object sender, EventArgs e)
        {
            gamutViewerController.ToChangeSequence(tabWithControl);
        }
    }



}
