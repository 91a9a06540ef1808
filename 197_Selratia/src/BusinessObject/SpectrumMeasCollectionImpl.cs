/*
 * Builds the list of one sample's spectrum measurements from its Sample_Spectrum link rows,
 * answers slot, compatibility and best-match queries over that list, and adds or replaces
 * measurements. Every query rebuilds the list through AllSpectrumMeas, which wraps each
 * non-deleted link row in a new SpectrumMeasImpl, so nothing is cached between calls. Slot queries
 * use either exact Contains or ContainsCompatible on a measurement's conditions. Best-match
 * selection ranks by warning level and then by newest date. Additions go through the sample's
 * business object, after which the sample's Lab, color preview and automatic limits are
 * recalculated.
 */
using System.Data;
using Selratia.Spectrometer.Abstractions.Constants;

using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Framework.Collections;

 namespace Selratia.BusinessObject
{
    // ReSharper disable once UnusedMember.Global
    public class SpectrumMeasCollectionImpl : ISpectrumMeasCollection
    {
        public SpectrumMeasCollectionImpl(SampleImpl sample)
        {
            this.sample = sample;
        }

        private readonly SampleImpl sample;

        // 10.09.2009: WhiteBase hat nach neuem Rausrechnen des Durchlichts keinen Bezug mehr zum IlluminationType und DetectionType
        public ISpectrumMeas? Measurement => GetCompatibleSpectrumMeas((ISlot?)null, (ISpectrumConditions?)null);

        /// <summary>
        /// Counts measurements whose conditions the slot contains exactly; a null slot counts as
        /// zero rather than matching everything.
        /// </summary>
        public int HasSpectrumMeasForSlot(ISlot? slot)
        {
            if (slot == null)
            {
                return 0;
            }

            int found = 0;
            IEnumerator<ISpectrumMeas> iterSM = AllSpectrumMeasEnum;
            while (iterSM.MoveNext())
            {
                ISpectrumMeas spectrumMeas = iterSM.Current;
                if (slot.Contains(spectrumMeas.SpectrumConditions))
                {
                    found++;
                }
            }

            return found;
        }

        /// <summary>
        /// Same walk as HasSpectrumMeasForSlot, but tests ContainsCompatible with its flag set to
        /// true instead of exact containment.
        /// </summary>
        public int HasCompatibleSpectrumMeasForSlot(ISlot? slot)
        {
            if (slot == null)
            {
                return 0;
            }

            int found = 0;
            IEnumerator<ISpectrumMeas> iterSM = AllSpectrumMeasEnum;
            while (iterSM.MoveNext())
            {
                ISpectrumMeas spectrumMeas = iterSM.Current;
                if (slot.ContainsCompatible(spectrumMeas.SpectrumConditions, true))
                {
                    found++;
                }
            }

            return found;
        }

        public List<ISlot> AllSlotsWithSpectrumMeas
        {
            get
            {
                // Checks every known slot against every measurement and uses the OID set so each
                // slot is added once. The result is therefore ordered by the first measurement
                // each slot matches, then by the factory's slot order.
                List<ISlot> result = new List<ISlot>();
                IEnumerator<ISpectrumMeas> iterSM = AllSpectrumMeasEnum;
                ISlot[] slots = ColibriBusinessObjectFactory.GetAllSlots();
                HashSet<Guid> addedSlots = new HashSet<Guid>();
                while (iterSM.MoveNext())
                {
                    ISpectrumMeas spectrumMeas = iterSM.Current;
                    foreach (ISlot? slot in slots)
                    {
                        if (!addedSlots.Contains(slot.OID) && slot.Contains(spectrumMeas.SpectrumConditions))
                        {
                            result.Add(slot);
                            addedSlots.Add(slot.OID);
                        }
                    }
                }

                return result;
            }
        }

        public IEnumerator<ISpectrumMeas> DefaultSpectrumMeasEnum
        {
            get
            {
                // Choice order: a single measurement is returned alone without any slot test, and
                // no matching slot gives null. A single slot gives its measurements. Otherwise the
                // slot is chosen by the sorted geometry list, with the first slot as fallback.
                IList<ISpectrumMeas> allSpectrumMeas = AllSpectrumMeas;

                if (allSpectrumMeas.Count == 1)
                {
                    return allSpectrumMeas.GetEnumerator();
                }
                List<ISlot> slotsWithMeas = AllSlotsWithSpectrumMeas;

                if (slotsWithMeas.Count == 0)
                {
                    return null;
                }

                if (slotsWithMeas.Count == 1)
                {
                    return GetSpectrumMeasEnum(slotsWithMeas[0]);
                }

                // we hava more than one slot, so lets look for the most relevant on first

                // we return by geometype from the geotype with the most relevant position *$%§$
                IEnumerator<string> iterGeoTypes = GeometryType.GetSortedGeometryTypeList.GetEnumerator();
                // The outer loop gives geometry types priority: for each type in sorted order, the
                // first slot with that geometry wins. For example, slots with geometries B then A
                // and a sorted list A, B return the A slot.
                while (iterGeoTypes.MoveNext())
                {
                    IEnumerator<ISlot> iterSlots = slotsWithMeas.GetEnumerator();
                    while (iterSlots.MoveNext())
                    {
                        if (iterSlots.Current.SpectrumConditionsRow.Geometry.Equals(iterGeoTypes.Current))
                        {
                            return GetSpectrumMeasEnum(iterSlots.Current);
                        }
                    }
                }

                // in the unlikely case, all geometry types aren't listed, just take the first we can get
                return GetSpectrumMeasEnum(slotsWithMeas[0]);
            }
        }

        public IEnumerator<ISpectrumMeas> GetSpectrumMeasEnum(ISlot? slot)
        {
            return GetSpectrumMeas(slot).GetEnumerator();
        }

        /// <summary>
        /// A null slot matches every measurement; the result is wrapped read-only so callers cannot
        /// change it.
        /// </summary>
        public IList<ISpectrumMeas> GetSpectrumMeas(ISlot? slot)
        {
            IList<ISpectrumMeas> result = new List<ISpectrumMeas>();
            IEnumerator<ISpectrumMeas> iterSM = AllSpectrumMeasEnum;
            while (iterSM.MoveNext())
            {
                ISpectrumMeas spectrumMeas = iterSM.Current;
                if (slot == null || slot.Contains(spectrumMeas.SpectrumConditions))
                {
                    result.Add(spectrumMeas);
                }
            }

            return new ReadOnlyList<ISpectrumMeas>(result);
        }

        // Added to use the ScanSpeed mismatch feature
        // if a compatible spectrum measurement is available, the one with the best conditions is returned
        // and the preferred type is ignored.
        public ISpectrumMeas? GetCompatibleSpectrumMeas(ISlot? slot,
            InstrumentType preferredInstrumentType)
        {
            // The instrument type is turned into a slot whose conditions serve as the reference
            // for the warning-level ranking.
            SlotImpl preferredSlot = SlotImpl.CreateSlotForInstrumentType(preferredInstrumentType);
            return GetCompatibleSpectrumMeas(slot, preferredSlot);
        }

        /// <summary>
        /// Resolved once when the type is initialised; it is null when no object factory is
        /// registered at that time.
        /// </summary>
        private static readonly IInstrumentTypeService? InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

        public ISpectrumMeas? GetCompatibleSpectrumMeas(ISlot? slot,
            ISpectrumConditions? preferredSlot)
        {
            IEnumerator<ISpectrumMeas> iter = GetCompatibleSpectrumMeasEnum(slot);
            // Lower warning levels rank better. The search starts at LEVEL_10, so measurements at
            // that level are collected, and any graded worse are dropped. Measurements without a
            // reference, because preferredSlot or their own conditions are null, are added
            // unranked. A later measurement with a better level starts a new list and discards
            // everything before it. For example, levels 3, 1, 1 leave the two level-1
            // measurements.
            SPECTRUM_COMPATIBILITY_WARNING result = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
            List<ISpectrumMeas> spectrumMeasList = new();
            while (iter.MoveNext())
            {
                ISpectrumMeas meas = iter.Current;
                if (preferredSlot != null && meas.SpectrumConditions != null)
                {
                    SPECTRUM_COMPATIBILITY_WARNING w =
                        BusinessLayerHelper.GetSpectrumConditionsWarningLevel(preferredSlot.SpectrumConditionsRow
                            , meas.SpectrumConditions.SpectrumConditionsRow, InstrumentTypeService!);

                    if (w < result)
                    {
                        result = w;
                        spectrumMeasList = new List<ISpectrumMeas>();
                        spectrumMeasList.Add(meas);
                    }
                    else if (w == result)
                    {
                        spectrumMeasList.Add(meas);
                    }
                }
                else
                {
                    spectrumMeasList.Add(meas);
                }
            }

            // Among the survivors the newest Date wins; on equal ticks the earlier one in the list
            // is kept, and an empty list gives null.
            ISpectrumMeas? latestSpectrumMeas = null;
            foreach (ISpectrumMeas spectrumMeas1 in spectrumMeasList)
            {
                if (latestSpectrumMeas != null && spectrumMeas1.Date.Ticks <= latestSpectrumMeas.Date.Ticks)
                {
                    continue;
                }

                latestSpectrumMeas = spectrumMeas1;
            }

            return latestSpectrumMeas;
        }

        public IEnumerator<ISpectrumMeas> GetCompatibleSpectrumMeasEnum(ISlot? slot)
        {
            return GetCompatibleSpectrumMeas(slot).GetEnumerator();
        }

        /// <summary>
        /// A null slot returns the AllSpectrumMeas list itself instead of a filtered copy;
        /// otherwise only measurements passing ContainsCompatible are kept.
        /// </summary>
        public IList<ISpectrumMeas> GetCompatibleSpectrumMeas(ISlot? slot)
        {
            List<ISpectrumMeas> result = new List<ISpectrumMeas>();
            IList<ISpectrumMeas> spm = AllSpectrumMeas;
            if (slot == null)
            {
                return spm;
            }

            foreach (ISpectrumMeas? spectrumMeas in spm)
            {
                if (slot.ContainsCompatible(spectrumMeas.SpectrumConditions, true))
                {
                    result.Add(spectrumMeas);
                }
            }

            return result;
        }

        public IEnumerator<ISpectrumMeas> AllSpectrumMeasEnum => AllSpectrumMeas.GetEnumerator();

        public IList<ISpectrumMeas> AllSpectrumMeas
        {
            get
            {
                // Link rows are gathered into a set first, so each row is wrapped once. A link row
                // without spectrum rows is marked deleted here, but because it was collected
                // before Delete, it still appears in this call's result; later calls skip it.
                IList<ISpectrumMeas> spectrumMeasList = new List<ISpectrumMeas>();
                if (sample?.SampleRow != null)
                {
                    HashSet<SampleDS.Sample_SpectrumRow> allSheet_SpectrumRows =
                        new System.Collections.Generic.HashSet<SampleDS.Sample_SpectrumRow>();
                    foreach (SampleDS.Sample_SpectrumRow? sheetSpectrumRow in sample.SampleRow.GetSample_SpectrumRows())
                    {
                        if (sheetSpectrumRow.RowState != DataRowState.Deleted)
                        {
                            allSheet_SpectrumRows.Add(sheetSpectrumRow);

                            if (sheetSpectrumRow.GetSpectrumRows().Length == 0)
                            {
                                sheetSpectrumRow.Delete();
                            }
                        }
                    }

                    foreach (SampleDS.Sample_SpectrumRow? sheetSpectrumRow in allSheet_SpectrumRows)
                    {
                        spectrumMeasList.Add(new SpectrumMeasImpl(sample, sheetSpectrumRow));
                    }
                }

                return spectrumMeasList;
            }
        }

        /// <summary>
        /// Returns the first measurement, in link-row order, that judges the spectrum compatible,
        /// so the order of AllSpectrumMeas decides which wins when several qualify.
        /// </summary>
        public ISpectrumMeas? GetMeasurement(SpectrumDS? spectrum)
        {
            IEnumerator<ISpectrumMeas> spectrumMeasIter = AllSpectrumMeasEnum;
            while (spectrumMeasIter.MoveNext())
            {
                ISpectrumMeas spectrumMeas = spectrumMeasIter.Current;
                if (spectrumMeas.IsCompatibleWarningLevel(spectrum))
                {
                    return spectrumMeas;
                }
            }

            return null;
        }

        /// <summary>
        /// Same first-match search as the SpectrumDS overload, comparing against a conditions
        /// dataset.
        /// </summary>
        public ISpectrumMeas? GetMeasurement(SpectrumConditionsDS? conditions)
        {
            IEnumerator<ISpectrumMeas> spectrumMeasIter = AllSpectrumMeasEnum;
            while (spectrumMeasIter.MoveNext())
            {
                ISpectrumMeas spectrumMeas = spectrumMeasIter.Current;
                if (spectrumMeas.IsCompatibleWarningLevel(conditions))
                {
                    return spectrumMeas;
                }
            }

            return null;
        }

        /// <summary>
        /// Here the check runs from the given conditions against each measurement's conditions, the
        /// reverse of the other overloads; null conditions find nothing.
        /// </summary>
        public ISpectrumMeas? GetMeasurement(ISpectrumConditions? conditions)
        {
            if (conditions is null)
            {
                return null;
            }

            IEnumerator<ISpectrumMeas> spectrumMeasIter = AllSpectrumMeasEnum;
            while (spectrumMeasIter.MoveNext())
            {
                ISpectrumMeas spectrumMeas = spectrumMeasIter.Current;
                if (conditions.IsCompatibleWarningLevel(spectrumMeas.SpectrumConditions))
                {
                    return spectrumMeas;
                }
            }

            return null; //dont have a Whitebase
        }

        public ISpectrumMeas? AddOrOverrideMeasurement(SpectrumDS? spectrum)
        {
            return AddOrOverrideMeasurement(spectrum, DateTime.MinValue);
        }


        /// <summary>
        /// Deletes the first compatible measurement, if any, then adds without the existence test
        /// so the new spectrum is not rejected as already present. Only one existing match is
        /// deleted.
        /// </summary>
        public ISpectrumMeas? AddOrOverrideMeasurement(SpectrumDS? spectrum, DateTime date)
        {
            ISpectrumMeas? spectrumMeas = GetMeasurement(spectrum);

            if (spectrumMeas != null)
            {
                spectrumMeas.Delete();
            }

            return AddMeasurement(spectrum, false, date);
        }

        public ISpectrumMeas? AddMeasurement(SpectrumDS? spectrum)
        {
            return AddMeasurement(spectrum, true);
        }

        public ISpectrumMeas? AddMeasurement(SpectrumDS? spectrum, bool testForExistingMeasurement)
        {
            return AddMeasurement(spectrum, testForExistingMeasurement, DateTime.MinValue);
        }

        /// <summary>
        /// A null or empty spectrum adds nothing and returns null. With testForExistingMeasurement
        /// set, an already present compatible measurement raises ApplicationException. The
        /// over-white link row is created through the sample's business object. Lab, color preview
        /// and automatic limits are then recalculated, and only after that are the user and
        /// creation date stamped on the new row.
        /// </summary>
        public ISpectrumMeas? AddMeasurement(SpectrumDS? spectrum, bool testForExistingMeasurement,
            DateTime date)
        {
            if (spectrum == null || spectrum.Spectrum.Count == 0)
            {
                return null;
            }

            if (testForExistingMeasurement && GetMeasurement(spectrum) != null)
            {
                throw new ApplicationException("Cannot add measurement because measurement already exists");
            }

            SampleBO sampleBo = SampleBo;

            SampleDS.Sample_SpectrumRow sampleSpectrumRow = sampleBo.SetOverWhiteSpectrum(spectrum,
                sampleBo.Sample.FindBySample_OID(sample.OID), true);

            sample.CalculateLabAndColorPreview(true);

            sample.UpdateAutomaticLimits();

            ISpectrumMeas spectrumMeas = new SpectrumMeasImpl(sample,
                sampleSpectrumRow);

            string userId = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();

            //Neu erstellte Messungen werden mit der Zeit der Messung angelegt!
            sampleSpectrumRow.ColibriUser = userId;
            // DateTime.MinValue, the default of the shorter overloads, and DateTime.MaxValue both
            // mean the current UTC time; any other date is stored as given, without time zone
            // conversion.
            if (date == DateTime.MinValue)
            {
                sampleSpectrumRow.CreationDate = DateTime.UtcNow;
            }
            else if (date == DateTime.MaxValue)
            {
                sampleSpectrumRow.CreationDate = DateTime.UtcNow;
            }
            else
            {
                sampleSpectrumRow.CreationDate = date;
            }

            return spectrumMeas;
        }


        public void DeleteAll()
        {
            // AllSpectrumMeas builds a new list before iteration starts, so deleting entries does
            // not disturb this enumeration.
            IEnumerator<ISpectrumMeas> spectrumMeasIter = AllSpectrumMeasEnum;
            while (spectrumMeasIter.MoveNext())
            {
                spectrumMeasIter.Current.Delete();
            }
        }

        private SampleBO SampleBo => sample.SampleBO;
    }
}
