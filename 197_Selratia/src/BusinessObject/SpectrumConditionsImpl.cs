/*
 * A business object over one SpectrumConditions data row describes how a spectrum was measured:
 * geometry, mode, wavelength grid, instrument, specular handling and cutoff. Nullable columns
 * reach callers as empty strings, 0 or null, and the Is*Null methods expose the raw state. Some
 * constructors import a row into a fresh dataset, while others look a row up by OID inside a
 * dataset the caller supplies. Save writes the owning dataset through SpectrumConditionsDO. Static
 * helpers search all stored conditions by key, compare condition and slot rows column by column
 * while ignoring their OID columns, and create an artificial reflectance condition. Compatibility
 * checks are delegated to BusinessLayerHelper together with a shared instrument type service.
 */
using System;
using System.Data;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.DataLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Localization.Abstractions;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using log4net;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Utils.Converters;


namespace Selratia.BusinessObject
{
    /// <summary>
    /// BO einer SpectrumConditions.
    /// </summary>
    public class SpectrumConditionsImpl : BOImpl, ISpectrumConditions
    {
        /// <summary>
        /// Every property reads and writes this row. It stays null when a lookup constructor
        /// receives a null dataset or null slot, or finds no row with the OID.
        /// </summary>
        readonly ISpectrumConditionsRow spectrumConditionsRow;

        private readonly SpectrumConditionsDS spectrumConditionsDs;

        private static readonly ILog Log = LogManager.GetLogger(typeof(SpectrumConditionsImpl));

        /// <summary>
        /// Resolved once when the type is initialised. It is null if ServiceLocator.ObjectFactory
        /// is null, and it is passed unchanged to every compatibility check.
        /// </summary>
        private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

        /// <summary>
        /// Return same spectrumCondition if spectrumCondition.Key found,
        /// otherwise return null
        /// </summary>
        public static SpectrumConditionsImpl SearchSameSpectrumCondition(string spectrumConditionsKey)
        {
            // Loads every stored spectrum condition and compares each row's key with the given
            // key.
            var spectrumConditionDs = new SpectrumConditionsDS();
            using (var spectrumConditionsDo = new SpectrumConditionsDO())
            {
                spectrumConditionsDo.GetAllSpectrumConditions(spectrumConditionDs);
            }

            SpectrumConditionsImpl foundSpectrumCondition = null;
            // The loop does not stop at a match, so when several rows share the key, the last one
            // wins. Each match is wrapped through the row constructor, which imports a copy.
            foreach (SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionRow in spectrumConditionDs.SpectrumConditions)
            {
                if (spectrumConditionsKey == spectrumConditionRow.GetSpectrumConditionsKey())
                {
                    Log.Debug("found " + spectrumConditionsKey + "->OID:" + spectrumConditionRow.SpectrumConditions_OID.ToString());
                    foundSpectrumCondition = new SpectrumConditionsImpl(spectrumConditionRow);
                }
            }
            if (foundSpectrumCondition == null)
            {
                Log.Debug("!SearchSameSpectrumCondition SpectrumCondition NOT found " + spectrumConditionsKey);
            }
            return foundSpectrumCondition;
        }

        /// <summary>
        /// Delegates to the row constructor, so the new object works on its own imported copy
        /// rather than on the other object's dataset.
        /// </summary>
        public SpectrumConditionsImpl(ISpectrumConditions spectrumConditions)
            : this(spectrumConditions.SpectrumConditionsRow)
        {
        }

        /// <summary>
        /// Imports the row into a new DataSet because a DataRow belongs to exactly one table; the
        /// stored row is the imported copy, so setters write to it and Save writes it.
        /// </summary>
        public SpectrumConditionsImpl(ISpectrumConditionsRow spectrumConditionsRow)
        {
            // Create copy of DataSet for 
            // existing DataRow only
            // NO! every row belongs to its own DataSet
            // no clone possible!
            this.spectrumConditionsDs = new SpectrumConditionsDS();
            this.spectrumConditionsDs.SpectrumConditions.ImportRow(spectrumConditionsRow.DataRow);
            // Index 0 is the imported row because the freshly created table held no rows before
            // the import.
            this.spectrumConditionsRow = this.spectrumConditionsDs.SpectrumConditions[0];
        }

        /// <summary>
        /// Konstruskror für wenn Sie ein SpectrumCondition ohne ParentRow, DS anlegen wollen
        /// </summary>
        /// <param name="spectrumConditionsDs"></param>
        public SpectrumConditionsImpl(SpectrumConditionsDS spectrumConditionsDs)
        {
            // Shares the caller's dataset and uses its first row. An empty SpectrumConditions
            // table makes the row indexer throw.
            this.spectrumConditionsRow = spectrumConditionsDs.SpectrumConditions[0];
            this.spectrumConditionsDs = spectrumConditionsDs;
        }

        /// <summary>
        /// Konstruskror für wenn Sie ein SpectrumCondition für eine bestimme PK laden
        /// wollen
        /// </summary>
        public SpectrumConditionsImpl(SpectrumConditionsDS spectrumConditionsDs, Guid spectrumConditionsOid)
        {
            // A null dataset leaves the row null. A typed FindBy lookup returns null when no row
            // has the OID.
            if (spectrumConditionsDs != null)
            {
                this.spectrumConditionsRow = spectrumConditionsDs.SpectrumConditions.FindBySpectrumConditions_OID(spectrumConditionsOid);
            }
            this.spectrumConditionsDs = spectrumConditionsDs;
        }


        /// <summary>
        /// Finds the condition row named by the slot's SpectrumConditions_OID. A null dataset or
        /// null slot leaves the row null.
        /// </summary>
        public SpectrumConditionsImpl(SpectrumConditionsDS spectrumConditionsDs, SpectrumConditionsDS.SlotRow slotRow)
        {
            if (spectrumConditionsDs != null
                && slotRow != null)
            {
                spectrumConditionsRow =
                    spectrumConditionsDs.SpectrumConditions.FindBySpectrumConditions_OID(
                        slotRow.SpectrumConditions_OID);
            }
            this.spectrumConditionsDs = spectrumConditionsDs;
        }

        private SpectrumConditionsDS SpectrumConditionsDs => spectrumConditionsDs;

        public override bool Save()
        {
            // Writes the whole owning dataset, which can hold more rows than this one, and reports
            // true whenever the call returns.
            new SpectrumConditionsDO().SaveSpectrumCondition(this.SpectrumConditionsDs);
            return true;
        }

        /// <summary>
        /// Reported as false for every instance, including those built by
        /// CreateArtificialSpectrumConditions.
        /// </summary>
        public override bool IsNew => false;

        public override DataRowState RowState => SpectrumConditionsRow.RowState;

        public override Guid OID => spectrumConditionsRow.SpectrumConditions_OID;

        public ISpectrumConditionsRow SpectrumConditionsRow => spectrumConditionsRow;

        /// <summary>
        /// Uses the warning level from ColibriStatus. The overload below takes the level
        /// explicitly.
        /// </summary>
        public bool IsCompatibleWarningLevel(ISpectrumConditions compareSpectrumConditions)
        {
            return BusinessLayerHelper.IsSpectrumConditionCompatible(this, compareSpectrumConditions, ColibriStatus.GetCompatibleWarningLevel(), InstrumentTypeService);
        }

        public bool IsCompatibleWarningLevel(ISpectrumConditions compareSpectrumConditions, SPECTRUM_COMPATIBILITY_WARNING level)
        {
            return BusinessLayerHelper.IsSpectrumConditionCompatible(this, compareSpectrumConditions, level, InstrumentTypeService);
        }



        public string Specular
        {
            // A null Specular column reads as an empty string. The two properties below treat null
            // as specular included.
            get { return spectrumConditionsRow.IsSpecularNull() ? string.Empty : spectrumConditionsRow.Specular; }
            set { spectrumConditionsRow.Specular = value; }
        }

        /// <summary>
        /// Specular included
        /// </summary>
        public bool SpecularIncluded => spectrumConditionsRow.IsSpecularNull() || spectrumConditionsRow.Specular.ToUpper() == "SPIN".ToUpper();

        /// <summary>
        /// Specular excluded
        /// </summary>
        public bool SpecularExcluded => !spectrumConditionsRow.IsSpecularNull() && spectrumConditionsRow.Specular.ToUpper() == "SPEX".ToUpper();

        /// <summary>
        /// The combined D8 SCI/SCE geometry takes precedence over the Specular column. Otherwise
        /// "SPIN" in any letter case, or a null column, gives "SCI", "SPEX" gives "SCE", and any
        /// other value, such as an empty string, gives "Wildcard".
        /// </summary>
        public virtual string DisplaySpecular
        {
            get
            {
                if (GeometryType.Code == Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE.Code)
                {
                    return "SCI/SCE";
                }

                if (SpecularIncluded)
                {
                    return "SCI";
                }
                if (SpecularExcluded)
                {
                    return "SCE";
                }
                return "Wildcard";
            }
        }

        /// <summary>
        /// The same value as Mode.
        /// </summary>
        public string SpectrumType => spectrumConditionsRow.Mode;

        /// <summary>
        /// Looked up from the Geometry string on every access.
        /// </summary>
        public GeometryType GeometryType => GeometryType.GetGeometryType(spectrumConditionsRow.Geometry);

        /// <summary>
        /// Builds "&lt;localized InstrumentType label&gt;=&lt;type or null&gt;, &lt;localized
        /// Geometry label&gt;=&lt;geometry&gt;". A null instrument type is printed as the word
        /// null.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            Literals literals = Literals.Instance;
            // Instrument
            sb.Append(literals.GetLiteral("InstrumentType"));
            sb.Append("=");
            sb.Append(SpectrumConditionsRow.IsInstrumentTypeNull() ? "null" : SpectrumConditionsRow.InstrumentType);
            sb.Append(", ");

            // Geometry
            sb.Append(literals.GetLiteral("Geometry"));
            sb.Append("=");
            sb.Append(SpectrumConditionsRow.Geometry);
            return sb.ToString();
        }

        /// <summary>
        /// "Instrument=efg8, Geometry=D8"
        /// noch spezieller geht nicht, da ich die Seriennummer des Geraets nicht weiss
        /// </summary>
        public virtual string DisplayName => SpectrumConditionsBO.GetDisplayName(SpectrumConditionsRow);

        public string Geometry
        {
            get => SpectrumConditionsRow.Geometry;
            set => SpectrumConditionsRow.Geometry = value;
        }

        public string Mode
        {
            get => SpectrumConditionsRow.Mode;
            set => SpectrumConditionsRow.Mode = value;
        }

        /// <summary>
        /// A null column reads as 0, the same as a stored 0. Use IsFirstValueNull to tell them
        /// apart; Step, ValuesCount and CutOff below behave the same way.
        /// </summary>
        public int FirstValue
        {
            get
            {
                if (!SpectrumConditionsRow.IsFirstValueNull())
                    return SpectrumConditionsRow.FirstValue;
                return 0;
            }
            set => SpectrumConditionsRow.FirstValue = value;
        }

        public int Step
        {
            get
            {
                if (!SpectrumConditionsRow.IsStepNull())
                    return SpectrumConditionsRow.Step;
                return 0;
            }
            set => SpectrumConditionsRow.Step = value;
        }

        public int ValuesCount
        {
            get
            {
                if (!SpectrumConditionsRow.IsValuesCountNull())
                    return SpectrumConditionsRow.ValuesCount;
                return 0;
            }
            set => SpectrumConditionsRow.ValuesCount = value;
        }

        public string XUnit
        {
            get => SpectrumConditionsRow.XUnit;
            set => SpectrumConditionsRow.XUnit = value;
        }

        public string YUnit
        {
            get => SpectrumConditionsRow.YUnit;
            set => SpectrumConditionsRow.YUnit = value;
        }

        public string Origin
        {
            get => SpectrumConditionsRow.Origin;
            set => SpectrumConditionsRow.Origin = value;
        }

        public string InstrumentSupplier
        {
            get => SpectrumConditionsRow.InstrumentSupplier;
            set => SpectrumConditionsRow.InstrumentSupplier = value;
        }

        public string InstrumentType
        {
            // Null reads as an empty string; InstrumentSerialNumber and Aperture follow the same
            // rule.
            get { return SpectrumConditionsRow.IsInstrumentTypeNull() ? "" : SpectrumConditionsRow.InstrumentType; }
            set => SpectrumConditionsRow.InstrumentType = value;
        }

        public string InstrumentSerialNumber
        {
            get { return SpectrumConditionsRow.IsInstrumentSerialNumberNull() ? "" : SpectrumConditionsRow.InstrumentSerialNumber; }
            set => SpectrumConditionsRow.InstrumentSerialNumber = value;
        }

        /// <summary>
        /// Spectrometer specific origin info field.
        /// In contrast to the standard field SpectrumOri (nm excludes UV),
        /// there's no default wildcard value.
        /// </summary>
        public string OriginInfo
        {
            get => SpectrumConditionsRow.OriginInfo;
            set => SpectrumConditionsRow.OriginInfo = value;
        }

        public string Aperture
        {
            get { return SpectrumConditionsRow.IsApertureNull() ? "" : SpectrumConditionsRow.Aperture; }
            set => SpectrumConditionsRow.Aperture = value;
        }

        public int CutOff
        {
            get
            {
                if (!SpectrumConditionsRow.IsCutOffNull())
                    return SpectrumConditionsRow.CutOff;
                return 0;
            }
            set => SpectrumConditionsRow.CutOff = value;
        }

        /// <summary>
        /// Null when ValuesCount is null; otherwise the format is derived from the whole row by
        /// SpectrumConverterDS.
        /// </summary>
        public SpectrumFormat SpectrumFormat
        {
            get
            {
                if (SpectrumConditionsRow.IsValuesCountNull())
                    return null;
                return SpectrumConverterDS.GetSpectrumFormat(SpectrumConditionsRow);
            }
        }

        /// <summary>
        /// Null when CutOff is null; otherwise the filter type is looked up by the cutoff code.
        /// </summary>
        public FilterType FilterType
        {
            get
            {
                return SpectrumConditionsRow.IsCutOffNull() ? null : FilterType.GetFilterTypeByCode(CutOff);
            }
        }

        /// <summary>
        /// These report the raw column nullability that the getters above hide behind empty strings
        /// and zeros.
        /// </summary>
        public bool IsCutOffNull() { return spectrumConditionsRow.IsCutOffNull(); }
        public bool IsSpecularNull() { return spectrumConditionsRow.IsSpecularNull(); }
        public bool IsInstrumentTypeNull() { return spectrumConditionsRow.IsInstrumentTypeNull(); }
        public bool IsValuesCountNull() { return spectrumConditionsRow.IsValuesCountNull(); }
        public bool IsStepNull() { return spectrumConditionsRow.IsStepNull(); }
        public bool IsFirstValueNull() { return spectrumConditionsRow.IsFirstValueNull(); }
        public bool IsApertureNull() { return spectrumConditionsRow.IsApertureNull(); }
        public bool IsInstrumentSerialNumberNull() { return spectrumConditionsRow.IsInstrumentSerialNumberNull(); }

        public FilterTypeCombined GetFilterTypeCombined()
        {
            // Keeps a null cutoff as null instead of 0, so both lookups can distinguish a missing
            // cutoff.
            var cutoffCalc = IsCutOffNull() ? null : (int?)CutOff;
            return FilterTypeCombined.TryGetFromFilterAndCutoff(FilterType.GetFilterTypeByCode(cutoffCalc), FilterCutoffType.FromCutoffOrNull(cutoffCalc));
        }

        public BandpassCorrectedState GetBandpassCorrected()
        {
            // The row must also implement IReadonlyCommonSpectrumCondition, or this cast throws.
            return ((IReadonlyCommonSpectrumCondition)spectrumConditionsRow).GetBandpassCorrectedState();
        }

        /// <summary>
        /// Returns true if both SpectrumCondition are equal, false otherwise.
        /// Checks each degree of the SpectrumCondition:
        /// 1. SpectrumConditions_OIDs are equal
        /// 2. All values of the Datarows, except for the TILE_TYPE, are equal.
        /// </summary>
        /// <param name="spectrumConditionsRow1">first SpectrumCondition</param>
        /// <param name="spectrumConditionsRow2">second SpectrumCondition</param>
        /// <returns>boolean</returns>
        public static bool CompareSpectrumConditions(ISpectrumConditionsRow spectrumConditionsRow1, ISpectrumConditionsRow spectrumConditionsRow2)
        {
            // Two nulls count as equal and a single null as unequal. Matching OIDs return true
            // without checking columns.
            if (spectrumConditionsRow1 == null && spectrumConditionsRow2 == null)
                return true;

            if (spectrumConditionsRow1 == null || spectrumConditionsRow2 == null)
                return false;

            //sc1 and sc2 already compared
            if (spectrumConditionsRow1.SpectrumConditions_OID == spectrumConditionsRow2.SpectrumConditions_OID)
                return true;

            DataRow sc1 = spectrumConditionsRow1.DataRow;
            DataRow sc2 = spectrumConditionsRow2.DataRow;

            // Otherwise every column except SpectrumConditions_OID must match, so two separately
            // stored rows with identical values compare equal.
            return DataLayerBase.CompareDataRows(sc1, sc2, new[] { "SpectrumConditions_OID" });
        } // CompareSpectrumConditions()

        /// <summary>
        /// Returns true if both Slots are equal, false otherwise.
        /// Checks each degree of the Slot:
        /// 1. Param OID equal
        /// 2. SpectrumConditions_OID and Slot_OIDs are not equal
        /// 3. All values of the Spectrumconditions Datarows, except for the TILE_TYPE, are equal.
        /// 4. All values of the Slot-Table, except for the Slot_OIDs, are equal.
        /// </summary>
        /// <param name="slot1">first</param>
        /// <param name="slot2">second</param>
        /// <returns>bool</returns>
        public static bool CompareSlot(ISlot slot1, ISlot slot2)
        {
            if (slot1 == null && slot2 == null)
                return true;

            if (slot1 == null || slot2 == null)
                return false;
            // Each slot must also implement ISpectrumConditions for these casts to succeed. Both
            // the condition rows and the slot rows must compare equal.
            return CompareSpectrumConditions(((ISpectrumConditions)slot1).SpectrumConditionsRow, ((ISpectrumConditions)slot2).SpectrumConditionsRow)
                && CompareSlotRows(slot1.SlotRow, slot2.SlotRow);
        }

        public static bool CompareSlotRows(SpectrumConditionsDS.SlotRow slotRow1, SpectrumConditionsDS.SlotRow slotRow2)
        {
            if (slotRow1 == null && slotRow2 == null)
                return true;

            if (slotRow1 == null || slotRow2 == null)
                return false;

            //sc1 and sc2 already compared
            if (slotRow1.Slot_OID == slotRow2.Slot_OID)
                return true;

            // Both OID columns are excluded, so slots that belong to different condition rows
            // still compare equal when their other columns match.
            return DataLayerBase.CompareDataRows(slotRow1, slotRow2, new[] { "SpectrumConditions_OID", "Slot_OID" });
        } // CompareSlotRows()

        /// <summary>
        /// Creates a spectrum header with a new Guid
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static ISpectrumConditions CreateArtificialSpectrumConditions(string geometry)
        {
            // A reflectance condition with specular included and wavelengths from 400 in steps of
            // 10 over 31 values, that is 400 to 400+30*10 = 700 nm. The values are absolute and
            // the origin is marked artificial; it gets a new sequential OID.
            var dataSet = new SpectrumConditionsDS();
            var spectrumConditionsRow = dataSet.SpectrumConditions.AddSpectrumConditionsRow(
                        SequentialGuidCreator.NewGuid(),
                        "Reflectance",
                        geometry,
                        "SPIN",
                        400,
                        10,
                        31,
                        "nm",
                        "absolute",
                        SpectrumOriginType.Artificial.OriginId,
                        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0);
            // The row constructor imports a copy into another dataset; the dataSet built here is
            // not kept by the returned object.
            return new SpectrumConditionsImpl(spectrumConditionsRow);
        }
    }
}
