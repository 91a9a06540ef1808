/*
 * Wraps one sample for the gamut viewer. On construction it copies the sample's name, preview and
 * id. For each geometry/specular/instrument slot of the sample, it stores a SlotRepresentation
 * together with the over-white spectrum measured in that slot. Lookups by a possibly wildcarded
 * slot use the first stored slot that the request fits via DoesFitInOtherSlot. Coordinates come
 * from that slot's spectrum for a given observer, illuminant and sequence. When built with a
 * result id, CalculateCost loads the latest result row and formats a weight-based and a
 * volume-based cost.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CIELab3D.ConvexHull;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Threading;
using Selratia.Data.ColorantSet;
using Selratia.Biz.Temporary;


namespace Selratia.Biz.GamutViewer3D {
    public class SampleSelection {
        /// <summary>
        /// Maps each slot of the sample to its over-white spectrum. Lookups scan the keys in
        /// enumeration order and take the first one the requested slot fits.
        /// </summary>
        readonly Dictionary<SlotRepresentation, ISpectrumCollection> dictSpectrums;

        public string Name { get; set; }
        public bool InCurrentSlot;
        /// <summary>
        /// Fixed at 1, since a selection stands for exactly one sample.
        /// </summary>
        public int NumberOfSamples { get { return 1; } }
        public string ColorPreview { get; set; }

        public string ProductionCost { get; set; }
        public string CostPerUnit { get; set; }

        public float CoordinateL { get; private set; }
        public float CoordinateA { get; private set; }
        public float CoordinateB { get; private set; }
        public float CoordinateC { get; private set; }
        public float CoordinateH { get; private set; }

        public ICollection<SlotRepresentation> Slots { get; set; }
        public Guid Oid { get; set; }

        public bool HasResult { get; private set; }
        public Guid ResultOid { get; private set; }

        /// <summary>
        /// Makes one SlotRepresentation per slot of the sample; the same instance is stored in
        /// Slots and used as the dictionary key. Costs start empty, and the result constructor
        /// replaces them with "-".
        /// </summary>
        public SampleSelection(SampleImpl sample) {
            Name = sample.Name;
            ColorPreview = sample.ColorPreview;
            Oid = sample.OID;
            Slots = new Collection<SlotRepresentation>();
            dictSpectrums = new Dictionary<SlotRepresentation, ISpectrumCollection>();
            foreach (var slot in sample.GetGeometrieSpecularInstrumentSlots()) {
                var slotRepresentation = new SlotRepresentation(slot);
                Slots.Add(slotRepresentation);
                var meas = sample.SpectrumMeasCollection.GetMeasurement(slot);
                dictSpectrums.Add(slotRepresentation, meas.OverWhiteSpectrum);
            }
            ProductionCost = "";
            CostPerUnit = "";
        }
        
        /// <summary>
        /// Does nothing without a result. Reads the last row of the loaded result table, so the
        /// table must hold at least one row. Prefers the predicted sample over the physical one;
        /// one of the two ids must be present, because sample is dereferenced below.
        /// </summary>
        public void CalculateCost() {
            if (HasResult) {
                var resultDs = new ResultDS();
                using (var dao = new Selratia.DataLayer.ResultDO()) {
                    resultDs = dao.GetResult(resultDs, ResultOid);
                }

                var lastEntry = resultDs.Result.Count - 1;
                var row = resultDs.Result[lastEntry];
                SampleImpl sample = null;
                
                if (!row.IsPredicted_Sample_OIDNull()) {
                    sample = new SampleImpl(row.Predicted_Sample_OID);
                }
                else if (!row.IsPhysical_Sample_OIDNull()) {
                    sample = new SampleImpl(row.Physical_Sample_OID);
                }
                
                // Each blob is loaded into the row before its field is read to build the
                // parameters object.
                InplaceBlobber.Instance.LoadBlob(row, BlobType.ResultFormulationParameters);
                var formulationParameters = new FormulationParametersBO(row.FormulationParameters);
                
                InplaceBlobber.Instance.LoadBlob(row, BlobType.ResultCalculationParameters);
                var calculationParameters = new CalculationParametersBO(row.CalculationParameters);
                
                var defaultGroupOid = ObjectFactory.Create<IUserState>().GetFolderAccessDefaultGroupOid(ObjectFactory.Create<IColibriLogger>());
                var ingredientVisibilityGroupOid = ObjectFactory.Create<IUserState>().GetIngredientVisibilityGroupOid(CancellationToken.None);
                var colorantSet = ColorantSets.GetColorantSetBo(row.ColorantSet, row.Industry_OID, row.SubIndustry_OID, Guid.Empty, defaultGroupOid, ingredientVisibilityGroupOid);
                // Only the first calculation parameter set decides whether the cost is volumetric.
                var isVolumetric = calculationParameters.CalculationParameters[0].Volumetric;
                double weightCost = Formulation.CalculateCost(colorantSet, formulationParameters, sample.SampleBO, true, isVolumetric);
                double volumeCost = Formulation.CalculateCost(colorantSet, formulationParameters, sample.SampleBO, false, isVolumetric);

                // Rounds to two decimals and formats with the invariant culture, so 3.14159
                // becomes "3.14" and 1.5 stays "1.5".
                ProductionCost = Math.Round(weightCost, 2).ToString(CultureInfo.InvariantCulture);
                CostPerUnit = Math.Round(volumeCost, 2).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Runs the other constructor first, then shows "-" until CalculateCost fills in the costs.
        /// </summary>
        public SampleSelection(SampleImpl sample, Guid resultOid) : this(sample) {
            HasResult = true;
            ResultOid = resultOid;
            ProductionCost = "-";
            CostPerUnit = "-";
        }
        
        public VertexV3F GetCoordinate(SlotRepresentation slot, int observer, string illuminant) {
            return GetCoordinate(slot, observer, illuminant, slot.DefaultSequence);
        }

        /// <summary>
        /// Uses the spectrum of the first stored slot the requested one fits. If no slot fits, it
        /// returns a default VertexV3F.
        /// </summary>
        public VertexV3F GetCoordinate(SlotRepresentation slot, int observer, string illuminant, int sequence) {
            ISpectrumCollection spectrumCollection = GetSpectrumColection(slot);

            if (spectrumCollection != null) {
                IColorCoordinateLegacy colorCoordinate = spectrumCollection.GetSpectrum(sequence).GetIColorCoordinate(new CoordCalcConditionImpl(observer, illuminant));
                return new VertexV3F((float)colorCoordinate.L, (float)colorCoordinate.a, (float)colorCoordinate.b);
            }
            
            return new VertexV3F();
        }

        public void SetGuiCoordinates(SlotRepresentation slot, int observer, string illuminant) {
            SetGuiCoordinates(slot, observer, illuminant, slot.DefaultSequence);
        }

        /// <summary>
        /// Uses the same lookup as GetCoordinate but rounds each value to one decimal, so 52.349
        /// becomes 52.3. Sets all five values to NaN when no slot fits.
        /// </summary>
        public void SetGuiCoordinates(SlotRepresentation slot, int observer, string illuminant, int sequence) {
            ISpectrumCollection spectrumCollection = GetSpectrumColection(slot);

            if (spectrumCollection != null) {
                IColorCoordinateLegacy colorCoordinate = spectrumCollection.GetSpectrum(sequence).GetIColorCoordinate(new CoordCalcConditionImpl(observer, illuminant));

                CoordinateL = (float) Math.Round(colorCoordinate.L, 1);
                CoordinateA = (float) Math.Round(colorCoordinate.a, 1);
                CoordinateB = (float) Math.Round(colorCoordinate.b, 1);
                CoordinateC = (float) Math.Round(colorCoordinate.C, 1);
                CoordinateH = (float) Math.Round(colorCoordinate.h, 1);
            }
            else {
                CoordinateL = Single.NaN;
                CoordinateA = Single.NaN;
                CoordinateB = Single.NaN;
                CoordinateC = Single.NaN;
                CoordinateH = Single.NaN;
            }
        }

        /// <summary>
        /// Returns the stored key itself, or null when no stored slot fits.
        /// </summary>
        public SlotRepresentation GetRealSlotFromPossiblyReducedSlot(SlotRepresentation possiblyReducedSlot) {
            foreach (var slot in dictSpectrums.Keys) {
                if (possiblyReducedSlot.DoesFitInOtherSlot(slot)) {
                    return slot;
                }
            }
            return null;
        }

        ISpectrumCollection GetSpectrumColection(SlotRepresentation slotRepresentation) {
            foreach (var slotDictionaryPair in dictSpectrums) {
                if (slotRepresentation.DoesFitInOtherSlot(slotDictionaryPair.Key)) {
                    return slotDictionaryPair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetRealSlotFromPossiblyReducedSlot, but returns the wrapped ISlot.
        /// </summary>
        public ISlot GetRealSlot(SlotRepresentation currentSlot) {
            foreach (var slot in dictSpectrums.Keys) {
                if (currentSlot.DoesFitInOtherSlot(slot)) {
                    return slot.RealSlot;
                }
            }
            return null;
        }
    }
}
