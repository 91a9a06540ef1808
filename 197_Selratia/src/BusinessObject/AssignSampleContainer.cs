/*
 * Holds the rows of an assignment grid for one multi-color sample: each dependent standard of that
 * sample is a grid column, and each AssignSample row records its checked column as CheckedIndex.
 * The constructor seeds one row for each standard that already has a physical sample stored,
 * checked in that standard's column. Checking rows in the grid, by hand or through AutoAssign,
 * only changes the rows until AcceptAssignment writes them back to the multi-color sample and
 * returns the result sequences it gets in exchange. GetSampleDS builds a dataset from the stored
 * assignment on the multi-color sample, not from unaccepted grid rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Container for AssignSample objects used in DataGrid.
    /// </summary>
    public class AssignSampleContainer
    {
        /// <summary>
        /// Names of the table and its two Guid columns that GetSampleDS adds to the dataset.
        /// </summary>
        public const string AssignmentTable = "Assignment";
        public const string DependentStandardColumn = "DependentStandard_OID";
        public const string PhysicalSampleColumn = "PhysicalSample_OID";
        #region static methods
        /// <summary>
        /// Returns null when the job has no multi-color samples or the index is past the end; any
        /// negative index selects the last sample, e.g. -1 with 3 samples picks element 2.
        /// </summary>
        public static AssignSampleContainer GetAssignSampleList(IJob job, int multiColorSampleIndex)
        {
            List<IMultiColorSample> multiColorSampleList = job.GetMultiColorSampleList();
            if (multiColorSampleList == null || multiColorSampleList.Count == 0 || multiColorSampleIndex >= multiColorSampleList.Count)
            {
                return null;
            }

            // take last one if index is negative
            if (multiColorSampleIndex < 0)
            {
                multiColorSampleIndex = multiColorSampleList.Count - 1;
            }

            return new AssignSampleContainer(multiColorSampleList[multiColorSampleIndex]);
        }
        #endregion

        #region properties
        /// <summary>
        /// Rows shown in the grid; AddSample inserts new rows at position 0, so the newest row
        /// comes first.
        /// </summary>
        private readonly AssignSampleBindingList assignSampleList = new AssignSampleBindingList();
        private readonly IMultiColorSample multiColorSample;
        /// <summary>
        /// Defines the column order: position i in this list is the column index i used by
        /// CheckedIndex, IsChecked, GetDependentStandard and GetPassed.
        /// </summary>
        private readonly IList<IDependentStandard> dependentStandardList;
        #endregion


        #region construction
        public AssignSampleContainer(IMultiColorSample multiColorSample)
        {
            this.multiColorSample = multiColorSample;
            dependentStandardList = multiColorSample.DependentStandardList;

            // i follows the column of every standard, even those with no sample; with standards A,
            // B, C and samples only at B and C, rows are created checked at 1 and 2, and the row
            // for C ends up first because each is inserted at 0.
            int i = 0;
            foreach (IDependentStandard dependentStandard in dependentStandardList)
            {
                ISample sample = multiColorSample.GetPhysicalSampleAtLocation(dependentStandard);
                if (sample != null)
                {
                    AddSample(sample, i);
                }
                i++;
            }
        }
        #endregion

        #region information
        /// <summary>
        /// Builds a multi-line text of name, active flag, memo, the standard names separated by
        /// spaces, then one line per row in grid order.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SampleName: ");
            builder.Append(multiColorSample.GetSampleName());
            builder.Append("\n");
            builder.Append("SampleActive: ");
            builder.Append(multiColorSample.GetSampleActive().ToString());
            builder.Append("\n");
            builder.Append("Memo: ");
            builder.Append(multiColorSample.GetMemo());
            builder.Append("\n");
            builder.Append("Standards: ");
            foreach (IDependentStandard dependentStandard in dependentStandardList)
            {
                builder.Append(dependentStandard.Name);
                builder.Append(" ");
            }
            builder.Append("\n");
            foreach (AssignSample sample in assignSampleList)
            {
                builder.Append(sample);
                builder.Append("\n");
            }

            return builder.ToString();
        }

        public AssignSampleBindingList Items => assignSampleList;

        #endregion

        #region methods
        /// <summary>
        /// Walks the columns in order and writes each one back to the multi-color sample,
        /// collecting one result sequence for every column that has or had a sample; a column with
        /// nothing checked and nothing stored adds no entry, so the list can be shorter than the
        /// number of standards.
        /// </summary>
        public List<IResultSequence> AcceptAssignment()
        {
            int columnIndex = 0;
            List<IResultSequence> resultList = new List<IResultSequence>();
            // iterate over dependent standards
            foreach (IDependentStandard dependentStandard in dependentStandardList)
            {
                bool isAssigned = false;
                ISample sample = multiColorSample.GetPhysicalSampleAtLocation(dependentStandard);

                // check if an assign sample has been checked for this column
                foreach (AssignSample assignSample in assignSampleList)
                {
                    // Only the first row in grid order checked for this column counts; the break
                    // ignores any further row checked for the same column.
                    if (assignSample.IsChecked(columnIndex))
                    {
                        // Matching OIDs mean the stored sample is unchanged, so the existing
                        // result sequence is returned instead of calling the setter.
                        if (sample != null && assignSample.Sample.OID == sample.OID)
                        {
                            // same object, do not reset
                            isAssigned = true;
                            resultList.Add(multiColorSample.GetResultSequenceAtLocation(dependentStandard));
                        }
                        else
                        {
                            resultList.Add(multiColorSample.SetPhysicalSampleAtLocation(dependentStandard,
                                                                             assignSample.Sample));
                            isAssigned = true;
                        }
                        break;
                    }
                }

                // if no sample has been assigned, reset the reference
                if (sample != null && !isAssigned)
                {
                    resultList.Add(multiColorSample.SetPhysicalSampleAtLocation(dependentStandard, null));
                }

                columnIndex++;
            }

            // the new ResultSequence object gets returned to update ResultSequenceCache
            return resultList;
        }

        public IMultiColorSample MultiColorSample => multiColorSample;

        /// <summary>
        /// Adds a row checked in no column.
        /// </summary>
        public AssignSample AddSample(ISample sample)
        {
            return AddSample(sample, AssignSample.CheckedIndexNoCheck);
        }

        /// <summary>
        /// Adds an unchecked row that carries an error text for display.
        /// </summary>
        public AssignSample AddSample(ISample sample, string error)
        {
            AssignSample assignSample = AddSample(sample);
            assignSample.Error = error;
            return assignSample;
        }

        /// <summary>
        /// BindingList.Insert already raises the ItemAdded notification for the inserted row.
        /// </summary>
        public AssignSample AddSample(ISample sample, int checkedIndex)
        {
            AssignSample assignSample = new AssignSample(this, sample, checkedIndex);
            // inserted as the first element - because it being as the last it is not seen in the datagrid!
            assignSampleList.Insert(0, assignSample);
            assignSampleList.FireAddedEvent(assignSample);
            return assignSample;
        }

        /// <summary>
        /// Re-running AcceptAssignment writes the removed row's column back as cleared, but it also
        /// writes every other unaccepted check in the grid, and the returned result sequences are
        /// dropped here.
        /// </summary>
        public void RemoveSample(AssignSample assignSample)
        {
            Items.Remove(assignSample);

            // update assigned sample count for the dependent standard lookup table
            AcceptAssignment();
        }

        /// <summary>
        /// Runs the calculation on only the rows and columns not manually assigned, then applies
        /// its result positionally: the n-th entry belongs to the n-th non-manual row in grid
        /// order. A dependent standard checks the row in that standard's column, a string unchecks
        /// it and shows the string as its error, and any other entry just unchecks it. If the
        /// calculation returns null the rows stay as they were and only its error message comes
        /// back.
        /// </summary>
        public string AutoAssign()
        {
            // Samples are taken in the same grid order as the later loop, which is what makes the
            // positional mapping line up.
            List<ISample> sampleList = (from i in assignSampleList where !i.IsManualAssigned select i.Sample).ToList();
            List<IDependentStandard> dependentStandards = (from i in dependentStandardList
                                                           where !IsManualAssigned(i, assignSampleList)
                                                           select i).ToList();

            string errorMessage;
            IList<object> resultList = multiColorSample.CalculateAutoAssign(dependentStandards, sampleList, out errorMessage);

            if (resultList != null)
            {
                // index advances only for non-manual rows, matching the filter used to build
                // sampleList.
                int index = 0;
                foreach (AssignSample assign in assignSampleList)
                {
                    if (!assign.IsManualAssigned)
                    {
                        // The old error is cleared first so a row that now gets a standard shows
                        // no stale message.
                        assign.Error = null;
                        IDependentStandard dependentStandard = resultList[index] as IDependentStandard;
                        if (dependentStandard != null)
                        {
                            assign.CheckedIndex = multiColorSample.GetIndexOf(dependentStandard);
                        }
                        else
                        {
                            string error = resultList[index] as string;
                            if (error != null)
                            {
                                assign.CheckedIndex = AssignSample.CheckedIndexNoCheck;
                                assign.Error = error;
                            }
                            else
                            {
                                assign.CheckedIndex = AssignSample.CheckedIndexNoCheck;
                            }
                        }

                        index++;
                    }
                }


            }
            return errorMessage;
        }

        /// <summary>
        /// A column counts as manually assigned when any manually assigned row names it as its
        /// DependentStandard.
        /// </summary>
        private bool IsManualAssigned(IDependentStandard dependentStandard, AssignSampleBindingList sampleList)
        {
            return sampleList.Where(i => i.IsManualAssigned).Any(i => Equals(i.DependentStandard, dependentStandard));
        }

        /// <summary>
        /// Returns the first row in grid order whose CheckedIndex equals the column, or null when
        /// none does.
        /// </summary>
        public AssignSample GetCheckedAssignSample(int columnIndex)
        {
            foreach (AssignSample assignSample in assignSampleList)
            {
                if (assignSample.CheckedIndex == columnIndex)
                {
                    return assignSample;
                }
            }

            return null;
        }

        /// <summary>
        /// An AssignSample is checked for columnIndex.
        /// </summary>
        public bool IsColumnGray(int columnIndex)
        {
            foreach (AssignSample assignSample in assignSampleList)
            {
                if (assignSample.IsChecked(columnIndex))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A cell is drawn gray when its row is already checked somewhere (CheckedIndex 0 or more)
        /// or when some row is checked for that column.
        /// </summary>
        public bool IsGray(AssignSample ass, int columnIndex)
        {
            return ass.CheckedIndex >= 0 || IsColumnGray(columnIndex);
        }

        /// <summary>
        /// Out-of-range indexes, negative ones included, give null rather than throwing.
        /// </summary>
        public IDependentStandard GetDependentStandard(int index)
        {
            if (index >= 0 && index < dependentStandardList.Count)
            {
                return dependentStandardList[index];
            }

            return null;
        }

        public ICollection<IDependentStandard> DependentStandards => dependentStandardList;

        /// <summary>
        /// A row with a negative CheckedIndex gives Passed.UNDEFINED; otherwise the check uses the
        /// row's own sample against the column's standard, even if that pair is not yet accepted.
        /// </summary>
        public IPassed GetPassed(AssignSample assignSample)
        {
            int columnIndex = assignSample.CheckedIndex;
            if (columnIndex >= 0)
            {
                IDependentStandard dependentStandard = dependentStandardList[columnIndex];
                ISample sample = assignSample.Sample;
                return multiColorSample.CheckPassed(dependentStandard, sample);
            }

            return Passed.UNDEFINED;
        }

        /// <summary>
        /// Each row's Check method is called with false for the column, rows checked elsewhere
        /// included.
        /// </summary>
        public void UncheckColumn(int columnIndex)
        {
            foreach (AssignSample assignSample in assignSampleList)
            {
                assignSample.Check(columnIndex, false);
            }
        }

        /// <summary>
        /// Constructs a DataSet that contains information for datagrid assignment
        /// 
        /// Contains all data for the Assignment Datagrid except the Isolation/Identification sample and the new Samples.
        ///
        /// Table: ISODataRepositoryDS.Assignment: OID for dependent standard - OID for sample
        /// </summary>
        public SampleBO GetSampleDS()
        {
            // One table row per standard in the sample's standard order; Guid.Empty marks a
            // standard with no sample, and for each stored sample its own dataset and images are
            // merged in.
            SampleBO repositoryDS = new SampleBO();
            DataTable assignmentTable = repositoryDS.Tables.Add(AssignmentTable);
            assignmentTable.Columns.Add(DependentStandardColumn, typeof(Guid));
            assignmentTable.Columns.Add(PhysicalSampleColumn, typeof(Guid));

            foreach (IDependentStandard dependentStandard in multiColorSample.DependentStandardList)
            {
                // The cast requires every stored physical sample to be a SampleImpl; any other
                // type throws InvalidCastException here.
                SampleImpl sample = (SampleImpl)multiColorSample.GetPhysicalSampleAtLocation(dependentStandard);

                if (sample == null)
                {
                    assignmentTable.Rows.Add(new object[] { dependentStandard.OID, Guid.Empty });
                }
                else
                {
                    assignmentTable.Rows.Add(new object[] { dependentStandard.OID, sample.OID });
                    repositoryDS.Merge(sample.SingleSampleDS);
                    repositoryDS.MergeImages(sample.SampleBO.ImageBo, sample.OID);
                }
            }

            return repositoryDS;
        }

        /// <summary>
        /// Once cleared it is never set back, so only the first call on this container renames the
        /// rows.
        /// </summary>
        private bool firstChange = true;
        public void SynchronizeAllSampleNamesOnFirstChange(string newName)
        {
            if (!firstChange)
            {
                return;
            }

            foreach (AssignSample assignSample in Items)
            {
                assignSample.SampleName = newName;
            }
            // One Reset notification refreshes all renamed rows at once instead of one event per
            // row.
            Items.FireAllChangedEvent();

            firstChange = false;
        }
        #endregion
    }
}
