/*
 * Lists samples for the sample-bearing explorer folders in a multi-select SampleGrid. Setting Node
 * stores a FolderNode and calls UpdateData, which chooses what to load from the node's type.
 * Standard, catalog, substrate, calibration-substrate, brand and standard-template folders show
 * their own samples and reselect the item remembered in OpenFoldersKeeper. Recipe folders show the
 * standards referred to by their results. Focus changes record the selected sample and call
 * SetOpenFolder, and double-clicks raise OnDoubleClick with the sample.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selratia.BusinessObject;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.XtraGrid;
using Selratia;
using Selratia.Biz.Interfaces;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.DataBrowser.Explorer.DataView
{
    internal class SampleDetailControl : IDetailControl
    {
        private readonly SampleGrid sampleGrid;
        private FolderNode folderNode;

        /// <summary>
        /// The remove button is hidden and multi-selection is on, so SelectedItemList can hold
        /// several samples.
        /// </summary>
        public SampleDetailControl()
        {
            sampleGrid = new SampleGrid();
            sampleGrid.ShowRemoveButton = false;
            sampleGrid.AllowMultiSelection = true;
            sampleGrid.Grid.DoubleClick += new EventHandler(sampleGrid_DoubleClick);
            sampleGrid.GridView.FocusedRowChanged += new FocusedRowChangedEventHandler(GridView_FocusedRowChanged);
        }

        /// <summary>
        /// Records the sample only when both row handles differ from int.MinValue and a sample is
        /// actually selected, so an empty or lost focus keeps the stored OID.
        /// </summary>
        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (folderNode != null)
            {
                if (sampleGrid.GridView.FocusedRowHandle != int.MinValue && e.PrevFocusedRowHandle != int.MinValue)
                {
                    if (sampleGrid.SelectedSample != null)
                    {
                        OpenFoldersKeeper.Instance.SetLastSelectedItem(folderNode.Folder.OID, sampleGrid.SelectedSample.OID);
                    }
                }
                folderNode.SetOpenFolder();             
            }
        }

        /// <summary>
        /// Raised only when a sample is selected and at least one handler is attached.
        /// </summary>
        private void sampleGrid_DoubleClick(object sender, EventArgs e)
        {
            object item = SelectedItem;
            if (item != null && OnDoubleClick != null)
            {
                OnDoubleClick(new DoubleClickEvent(item));
            }            
        }

        public System.Windows.Forms.Control Control
        {
            get
            {
                return sampleGrid;
            }
        }

        public IExplorerNode Node
        {
            set
            {
                // A value that is not a FolderNode is ignored, and the grid keeps its old data.
                if (value is FolderNode)
                {
                    this.folderNode = value as FolderNode;
                    UpdateData();
                }
            }
        }

        public object SelectedItem
        {
            get
            {
                return sampleGrid.SelectedSample;
            }
        }

        /// <summary>
        /// The argument is cast to ISample, so any other type throws InvalidCastException.
        /// </summary>
        public void SetSelectedItem(object select)
        {
            sampleGrid.SetSelectedSample((ISample) select);
        }

        public int SelectedItemIndex
        {
            get { return sampleGrid.SelectedIndex; }
        }

        public void SetSelectedItemIndex(int index)
        {
            sampleGrid.SelectedIndex = index;            
        }

        

        public event DoubleClickEventHandler OnDoubleClick;

        public void UpdateFolderAccess()
        {
            
        }

        public IList ItemList
        {
            get { return (IList)sampleGrid.GridView.DataSource; }
        }

        public IList SelectedItemList
        {
            get { return sampleGrid.SelectedSampleList; }
        }

        /// <summary>
        /// Node types that match neither branch leave the grid unchanged, as does a node with a
        /// null Folder.
        /// </summary>
        public void UpdateData()
        {
            if (this.folderNode is StandardFolderNode ||
                this.folderNode is CatalogFolderNode ||
                this.folderNode is SubstrateFolderNode ||
                this.folderNode is CalibrationSubstrateFolderNode ||
                this.folderNode is BrandFolderNode ||
                this.folderNode is StandardTemplateFolderNode)
            {
                IFolder folder = this.folderNode.Folder;            
                if (folder != null)
                {
                    sampleGrid.SetData(folder.AllSamplesEnum);
                    // Guid.Empty means nothing is remembered. Otherwise the row list is searched,
                    // and the position of the first matching OID is selected.
                    Guid lastSelectedItemOid = OpenFoldersKeeper.Instance.GetLastSelectedItem(folder.OID);
                    if (lastSelectedItemOid != Guid.Empty)
                    {
                        // If the grid's source is not a List<ISample>, samples is null and no item
                        // is reselected.
                        List<ISample> samples = sampleGrid.GridView.DataSource as List<ISample>;
                        int index = 0;
                        if (samples != null)
                            foreach (ISample iSample in samples)
                            {
                                if (iSample.OID == lastSelectedItemOid)
                                {
                                    SetSelectedItemIndex(index);
                                    break;
                                }
                                index++;
                            }
                    }
                    
                }
            }
            else if(this.folderNode is RecipeFolderNode)
            {
                IFolder folder = this.folderNode.Folder;
                if (folder != null)
                {
                    List<ISample> standards = new List<ISample>();
                    
                    // Each result gives at most one standard. For example, sequences with standard
                    // OIDs null, g1 and g2 leave g2, because later sequences overwrite earlier
                    // ones.
                    IEnumerator<IResult> resultEnum = folder.AllResultEnum;                    
                    while ( resultEnum.MoveNext())
                    {
                        IEnumerator<IResultSequence> resultSeqEnum = resultEnum.Current.GetResultSequenceEnum();
                        Guid standardOid = Guid.Empty;

                        while ( resultSeqEnum.MoveNext())
                        {
                            IResultSequence resultSeq = resultSeqEnum.Current;
                            if (!resultSeq.ResultRow.IsStandard_Sample_OIDNull())
                            {
                                standardOid = resultSeq.ResultRow.Standard_Sample_OID;
                            }
                        }
                        // Results with no standard in any sequence are skipped. Two results that
                        // refer to the same standard each add it, so the grid can show the same
                        // standard twice.
                        if (standardOid != Guid.Empty)
                        {
                            standards.Add((ISample)ColibriBusinessObjectFactory.GetStandard(standardOid));
                        }                                                
                    }

                    // Runs even when no standards were found, and an empty list clears the grid.
                    sampleGrid.SetData(standards.GetEnumerator());
                }            
            }
            
        }

        
    }
}
