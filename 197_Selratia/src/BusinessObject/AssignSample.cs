/*
 * Wraps one sample as a row of an assignment grid kept by AssignSampleContainer, and records which
 * reference-standard column, if any, the row has checked. The container supplies column clearing,
 * gray state, the pass result, the dependent standard, row removal and name syncing. The row
 * caches the pass result in iPassed and clears that cache whenever its checked column or spectrum
 * changes, so Passed is rebuilt from the container on the next read. Changes to the checked column
 * are announced through the container's Items.FireChangeEvent.
 */
using System;
using System.ComponentModel;
using System.Text;
using Selratia.DataLayer;
using Selratia.Services;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using C5;

using Enumerable = System.Linq.Enumerable;
namespace Selratia.BusinessObject
{
	public class AssignSample
	{
		private readonly AssignSampleContainer assignSampleContainer;
		private readonly ISample sample;
		private string error;

		/// <summary>
		/// Cached pass result; null means it must be fetched again from the container on the next
		/// Passed read.
		/// </summary>
		private IPassed iPassed;

		// Negative int means no reference standard selected
		public static readonly int CheckedIndexNoCheck = -1;
		private int checkedIndex = CheckedIndexNoCheck;

        public AssignSample(AssignSampleContainer assignSampleContainer, ISample sample, int checkedIndex)
		{
			this.assignSampleContainer = assignSampleContainer;
			this.sample = sample;
			this.checkedIndex = checkedIndex;

			// Empty check column
			if (checkedIndex >= 0)
			{
				// A valid starting column is first cleared through the container; a negative index
				// skips this and leaves the row unchecked.
				assignSampleContainer.UncheckColumn(checkedIndex);
			}
		}

		//----------------------------------------------
		public ISpectrumMeas UpdateSpectrum(SpectrumDS spectrumDs)
		{
	        ISpectrumMeas newMease = sample.SpectrumMeasCollection.AddOrOverrideMeasurement(spectrumDs);
			// The new measurement can change the pass result, so the cache is dropped and Passed
			// recomputes it.
			iPassed = null;
			return newMease;
		}

		//----------------------------------------------
		// Error, if any
		[DefaultValue(null)]
		public string Error
		{
			[System.Diagnostics.DebuggerStepThrough] get { return error; }
			[System.Diagnostics.DebuggerStepThrough] set { error = value; }
		}
		//----------------------------------------------
		public override string ToString()
		{
			StringBuilder str = new StringBuilder(32);
			// Reading Passed here makes the container compute the result if the cache is empty.
			str.Append(Passed);
			str.Append("\t");
			str.Append(sample.Name);
			str.Append("\t");
			str.Append(sample.ModificationDateAsString);
			str.Append("\t");
			str.Append(checkedIndex);
			return str.ToString();
		}

		// ----------------------------------------------
		// Sample for this row
		[DefaultValue(null)]
		public ISample Sample
		{
			[System.Diagnostics.DebuggerStepThrough] get { return sample; }
		}

		//----------------------------------------------
		[DefaultValue(null)]
		public string SampleName
		{
			[System.Diagnostics.DebuggerStepThrough] get { return sample.Name; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Unchanged?
				if (sample.Name.Equals(value)) return;

				// The container is told only after a real change, because an equal name returns
				// early above.
				sample.Name = value;
				assignSampleContainer.SynchronizeAllSampleNamesOnFirstChange(value);
			}
		}

		//----------------------------------------------
		public int SampleNumber
		{
			// One-based position in the container's list: the row at index 0 is sample 1.
			get { return assignSampleContainer.Items.IndexOf(this) + 1; }
		}

		//----------------------------------------------
		// Preview color of the sample
		[DefaultValue(null)]
		public string ColorPreview
		{
			get { return sample.ColorPreview; }
		}

		//----------------------------------------------
		// True if the user has manually (as opposed to automatic) assigned this sample
		// to a pre-standard. A manually assigned pre-standard entry can not be reassigned automatically.
		[DefaultValue(false)]
		public bool IsManualAssigned { get; set; }

		//----------------------------------------------
		// Index of the column that is checked (negative means none checked)
		[DefaultValue(-1)]
		public int CheckedIndex
		{
			[System.Diagnostics.DebuggerStepThrough] get { return checkedIndex; }
			set
			{
				// Only a real change clears the cache and fires the change event; unlike Check,
				// this setter does not ask the container to uncheck the column first.
				if (checkedIndex != value)
				{
					checkedIndex = value;
					iPassed = null;
					assignSampleContainer.Items.FireChangeEvent(this);
				}
			}
		}

		//----------------------------------------------
		public void Check(int columnIndex, bool newCheckState)
		{
			// Negative column indexes are ignored, so Check(-1, true) changes nothing.
			if (columnIndex >= 0)
			{
				if (newCheckState)
				{
					if (columnIndex == checkedIndex)
					{
						// Already checked
					}
					else
					{
						// Uncheck column
						assignSampleContainer.UncheckColumn(columnIndex);

						// Check
						checkedIndex = columnIndex;
						// The cache is cleared before the event fires, so listeners that read
						// Passed get a fresh result.
						iPassed = null;
						assignSampleContainer.Items.FireChangeEvent(this);
					}
				}
				// Not check new state
				else
				{
					// Unchecking a column other than the checked one does nothing: with
					// checkedIndex 2, Check(3, false) leaves 2, while Check(2, false) sets -1 and
					// fires the change event.
					if (columnIndex == checkedIndex)
					{
						checkedIndex = CheckedIndexNoCheck;
						iPassed = null;
						assignSampleContainer.Items.FireChangeEvent(this);
					}
				}
			}
		}
		//----------------------------------------------
		public bool IsChecked(int columnIndex)
		{
			// No column checked?
			if (columnIndex == CheckedIndexNoCheck) return false;
			// Column number is checked
			return columnIndex == checkedIndex;
		}
		//----------------------------------------------
		public bool IsGray(int columnIndex)
		{
			return assignSampleContainer.IsGray(this, columnIndex);
		}

		//----------------------------------------------
		// Passed result, computed by the container on first use
		public IPassed Passed
		{
			get
			{
				// The container computes the result once, and it is reused until a check or
				// spectrum change sets iPassed back to null.
				if (iPassed == null) iPassed = assignSampleContainer.GetPassed(this);
				return iPassed;
			}
		}

		//----------------------------------------------
		public void Remove()
		{
			assignSampleContainer.RemoveSample(this);
		}

		//----------------------------------------------
		public IDependentStandard DependentStandard
		{
			get
			{
				// Passes the raw index, including -1 when nothing is checked; the container
				// decides what that maps to.
				return assignSampleContainer.GetDependentStandard(checkedIndex);
			}
		}
	}
}
