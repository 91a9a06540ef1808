using DevExpress.XtraEditors;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.EditSample.Interfaces;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Interfaces.Windows;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Permissions;
using Selratia.XtraGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.EditSample
{
    public class DependentStandardControl : XtraUserControl, IStandardDataAccessor, INavigationBarControl, IReadOnly
    {
        bool readOnly = false;

        #region Constructor
        public DependentStandardControl()
        {
            InitializeComponent();

            dependentStandardGrid.SetSampleRemover(new DependentStandardRemover(this));
            dependentStandardGrid.Grid.DoubleClick += dependentStandardGrid_DoubleClick;
        }

        private void dependentStandardGrid_DoubleClick(object sender, EventArgs e)
        {
            EditHighlightedStandard();
        }
        #endregion

        #region Data
        Model.StandardData _standardData;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Model.StandardData StandardData
        {
            set { _standardData = value; }
            get { return _standardData; }
        }

        public IStandard Standard
        {
            get { return _standardData.Standard; }
        }

        public void UpdateData()
        {
            dependentStandardGrid.Clear();

            if (StandardData == null || StandardData.Standard == null)
                return;

            IDependentStandard ds = (IDependentStandard)Standard;
            if (ds.MasterStandard == null)
            {
                IList<IStandard> dependentStandards = new List<IStandard>(); // Standards to show in the grid
                IList<IStandard> standardsWithoutGroup = new List<IStandard>();
                HashSet<Guid> groups = new HashSet<Guid>();

                var allDependets = ((IMasterStandard)Standard).GetDependentStandardEnum(false);
                // Group the standards, show only the most recent modified one in the grid
                while (allDependets.MoveNext())
                {
                    IStandard currentStandard = (IStandard)allDependets.Current;
                    if (!currentStandard.SampleRow.IsGrouping_Sample_OIDNull())
                    {
                        if (!groups.Contains(currentStandard.SampleRow.Grouping_Sample_OID))
                        {
                            IStandard mostRecentModified = null;
                            var dependents = ((IMasterStandard)Standard).GetDependentStandardEnum(false);
                            while (dependents.MoveNext())
                            {
                                IStandard innerStandard = (IStandard)dependents.Current;
                                if (!innerStandard.SampleRow.IsGrouping_Sample_OIDNull() &&
                                    currentStandard.SampleRow.Grouping_Sample_OID == innerStandard.SampleRow.Grouping_Sample_OID)
                                {
                                    if (mostRecentModified == null)
                                    {
                                        mostRecentModified = innerStandard;
                                    }
                                    else if (innerStandard.ModificationDate > mostRecentModified.ModificationDate)
                                    {
                                        mostRecentModified = innerStandard;
                                    }
                                }
                            }
                            dependentStandards.Add(mostRecentModified);
                            groups.Add(mostRecentModified.SampleRow.Grouping_Sample_OID);
                        }
                    }
                    else
                    {
                        standardsWithoutGroup.Add((IStandard)currentStandard);
                    }
                }

                // Add the standards without group at last
                foreach (var standard in standardsWithoutGroup)
                {
                    if (!groups.Contains(standard.OID))
                    {
                        dependentStandards.Add(standard);
                        groups.Add(standard.OID);
                    }
                }
                dependentStandardGrid.SetData(dependentStandards.GetEnumerator());
            }
            else
            {
                IList<IMasterStandard> singleMasterStandardAsDependent = new List<IMasterStandard>(1) { ds.MasterStandard };
                dependentStandardGrid.SetData(singleMasterStandardAsDependent.GetEnumerator());

                addExistingStandardButton.Visible = false;
                addDependentStandardButton.Visible = false;
                editDependentStandardButton.Text = string.Format(LiteralsResx.Open0, CustomizedLiterals.Standard);
            }

            if (ds.SampleType == SAMPLE_TYPE.Backing)
                addExistingStandardButton.Visible = false;
        }

        public void UpdateVisibility()
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CreateDependentStandard))
                Visible = false;
        }

        public void Save()
        {
            if (StandardData == null) return;
            StandardData.Save();
            UpdateData();
        }

        public IList<Control> VisibilityControlledControls
        {
            get { return null; }
        }

        public UserControl UserControl
        {
            get { return this; }
        }

        #endregion

        #region Event handler
        private void addDependentStandardButton_Click(object sender, EventArgs e)
        {
            using (new DependentStandardCreationContext())
            {
                AddDependentStandard();
            }
        }

        private void AddDependentStandard()
        {
            if (Standard == null)
                return;

            FindForm().Cursor = Cursors.WaitCursor;

            IDependentStandard ds = (IDependentStandard)((SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard()).Clone(false, true, true, false, false);
            ds.Status = SampleLifeCycleStatus.Development;
            ds.Name = Standard.Name;

            ds.CopySpectrumFrom(Standard, true);
            ds.CopyLimitsFrom(Standard);
            ds.InitBlob();

            ((IMasterStandard)Standard).AddDependentStandard(ds);

            StandardDefForm frm = new StandardDefForm();
            frm.SaveWillCloseForm = true;
            frm.LockTabs();

            if (frm.Edit(ds, TRI_STATE_BOOL.TRUE))
            {
                // Remove the standard from the folders otherwise it could disapper
                ds.RemoveFromAllFolders();
                ds.SampleType = Standard.SampleType;   // Base sample type is the master standard's one
                ds.Save();
                UpdateData();
            }

            FindForm().Cursor = Cursors.Default;
        }

        private void editDependentStandardButton_Click(object sender, EventArgs e)
        {
            EditHighlightedStandard();
        }

        private void EditHighlightedStandard()
        {
            if (Standard == null || dependentStandardGrid.SelectedSample == null)
                return;

            FindForm().Cursor = Cursors.WaitCursor;

            ISample s = dependentStandardGrid.SelectedSample;
            ((ISampleEditor)new StandardDefForm()).Edit(s, TRI_STATE_BOOL.FALSE);
            UpdateData();

            FindForm().Cursor = Cursors.Default;
        }
        #endregion
        #region IReadOnly
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            set
            {
                if (_standardData != null && (((ISample)Standard).SampleType == SAMPLE_TYPE.Backing ||
                    ((IDependentStandard)Standard).MasterStandard != null)) // can not add an existing standard to anything
                {
                    addExistingStandardButton.Visible = false;
                }
                else
                {
                    addExistingStandardButton.Visible = !value;
                }

                addDependentStandardButton.Visible = !value;
                dependentStandardGrid.ShowRemoveButton = !value;

                readOnly = value;
            }
            get
            {
                return readOnly;
            }
        }
        #endregion

        #region Sample Remover
        private class DependentStandardRemover : ISampleRemover
        {
            private readonly DependentStandardControl outer;

            public DependentStandardRemover(DependentStandardControl outer)
            {
                this.outer = outer;
            }

            public void RemoveSample(ISample sample)
            {
                if (sample == null)
                    return;

                DialogResult result = MessageBoxHelper.Instance.YesNoCancelQuestionWithCaption("SAVE_TO_FOLDER", "SAVE");

                if (result == DialogResult.Yes)
                {
                    if (!SaveSample(sample))
                        return;
                }
                else if (result == DialogResult.No)
                {
                    ((IDependentStandard)sample).MasterStandard = null;   // Set null to keep the new object
                    sample.SoftDelete();
                }
                else return;

                outer.UpdateData();
            }

            private bool SaveSample(ISample sample)
            {
                Selratia.DataBrowser.SelectionForms.SaveStandardForm frm = new Selratia.DataBrowser.SelectionForms.SaveStandardForm();
                frm.StandardName = sample.Name;
                frm.StandardID = sample.ID;
                if (frm.ShowDialog(outer.FindForm()) == DialogResult.OK)
                {
                    sample.AddToFolder(frm.FolderID);
                    sample.Name = frm.StandardName;
                    sample.ID = frm.StandardID;
                    sample.SampleType = SAMPLE_TYPE.Standard;
                    ((IDependentStandard)sample).MasterStandard = null;   // Set null to keep the new object
                    sample.Save();
                    OpenFoldersKeeper.Instance.SetLastSelectedItem(frm.FolderID, sample.OID);
                    return true;
                }
                return false;
            }
        }
        #endregion

        private void addExistingStandardButton_Click(object sender, EventArgs e)
        {
            FindForm().Cursor = Cursors.WaitCursor;

            StandardSelectionForm frm = new StandardSelectionForm();
            frm.ShowDialog();
            frm.Dispose();

            if (frm.Samples != null)
            {
                var list = SampleImpl.CreateSamples(frm.Samples);
                // Check for samples with other master standard and remove them.
                // Also remove the current standard
                IList<ISample> toRemove = new List<ISample>();
                foreach (var sample in list)
                {
                    if (sample.HasDependentStandards) continue;
                    if (sample.OID == Standard.OID) continue;
                    toRemove.Add(sample);
                }

                // Avoid save new standard if there is nothing to add
                if (toRemove.Count > 0)
                {
                    Standard.Save();

                    foreach (var sample in toRemove)
                    {
                        sample.Reload();   // Reload because loading the sample changes may may boards
                        sample.RemoveFromAllFolders();
                        ((IMasterStandard)Standard).AddDependentStandard(sample as IDependentStandard);
                        sample.Save();
                    }

                    UpdateData();
                }
            }

            FindForm().Cursor = Cursors.Default;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Selratia.XtraGrid.SampleGrid dependentStandardGrid;
        private DevExpress.XtraEditors.SimpleButton editDependentStandardButton;
        private DevExpress.XtraEditors.SimpleButton addDependentStandardButton;
        private DevExpress.XtraEditors.SimpleButton addExistingStandardButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DependentStandardControl));
            this.editDependentStandardButton = new DevExpress.XtraEditors.SimpleButton();
            this.addDependentStandardButton = new DevExpress.XtraEditors.SimpleButton();
            this.dependentStandardGrid = new Selratia.XtraGrid.SampleGrid();
            this.addExistingStandardButton = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // editDependentStandardButton
            // 
            resources.ApplyResources(this.editDependentStandardButton, "editDependentStandardButton");
            this.editDependentStandardButton.Name = "editDependentStandardButton";
            this.editDependentStandardButton.Click += new System.EventHandler(this.editDependentStandardButton_Click);
            // 
            // addDependentStandardButton
            // 
            resources.ApplyResources(this.addDependentStandardButton, "addDependentStandardButton");
            this.addDependentStandardButton.Name = "addDependentStandardButton";
            this.addDependentStandardButton.Click += new System.EventHandler(this.addDependentStandardButton_Click);
            // 
            // dependentStandardGrid
            // 
            this.dependentStandardGrid.AllowMultiSelection = false;
            resources.ApplyResources(this.dependentStandardGrid, "dependentStandardGrid");
            this.dependentStandardGrid.Name = "dependentStandardGrid";
            this.dependentStandardGrid.ReadOnly = false;
            this.dependentStandardGrid.SelectedIndex = 0;
            // 
            // addExistingStandardButton
            // 
            resources.ApplyResources(this.addExistingStandardButton, "addExistingStandardButton");
            this.addExistingStandardButton.Name = "addExistingStandardButton";
            this.addExistingStandardButton.Click += new System.EventHandler(this.addExistingStandardButton_Click);
            // 
            // DependentStandardControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.addExistingStandardButton);
            this.Controls.Add(this.editDependentStandardButton);
            this.Controls.Add(this.addDependentStandardButton);
            this.Controls.Add(this.dependentStandardGrid);
            this.Name = "DependentStandardControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
