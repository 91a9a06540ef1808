/*
 * Represents a measurement slot as a pair of typed dataset rows: a spectrum-conditions row handled
 * by the base class, and a slot row linked to it. Three factory methods each build a private
 * dataset holding one row of each kind and guess the bandpass-corrected state from the row's
 * instrument type. Static lookups scan the factory's slot list. Every Contains and
 * ContainsCompatible overload funnels into one warning-level check that accepts only LEVEL_0.
 * UNDEFINED_SLOT wraps null rows, so its OID is Guid.Empty and its Name is a dash.
 */
using System;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.BusinessObject
{
  public class SlotImpl : SpectrumConditionsImpl, ISlot
  {
    /// <summary>
    /// Slot half of the pair. It is null for UNDEFINED_SLOT, which Name and OID guard against.
    /// </summary>
    private readonly SpectrumConditionsDS.SlotRow slotRow;

    /// <summary>
    /// The slot row must belong to the given dataset. Clone and the factories create the dataset
    /// and the row together.
    /// </summary>
    public SlotImpl (SpectrumConditionsDS spectrumConditionsDs, SpectrumConditionsDS.SlotRow slotRow)
        : base (spectrumConditionsDs, slotRow)
    {
      this.slotRow = slotRow;
    }

    /// <summary>
    /// Builds a slot with empty mode and geometry columns. It passes null where the other factories
    /// pass the geometry or instrument id to the slot row.
    /// </summary>
    public static SlotImpl CreateSlotForGeometrySpecularInstrument ()
    {
      // Each slot gets its own dataset, so the rows added here go into no shared table.
      SpectrumConditionsDS newRows = new SpectrumConditionsDS();
      SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow = newRows.SpectrumConditions.AddSpectrumConditionsRow(
        SequentialGuidCreator.NewGuid(),
        "",
        "",
        "",
        0,
        0, 0,
        null,
        null,
        null,
        null,
        "",
        null,
        null,
        null,
        0,
        0);

      // If the row yields no instrument type, the guess falls back to UNKNOWN, so a state is
      // always chosen.
      Constants.BandpassCorrectedState suggestedBandpassCorrected = (spectrumConditionsRow.GetInstrumentType() ?? Constants.InstrumentType.UNKNOWN)
        .GuessBandpassCorrectedState();
      // The enum is stored as its integer value.
      spectrumConditionsRow.BandpassCorrectedState = (int) suggestedBandpassCorrected;

      SpectrumConditionsDS.SlotRow slotRow = newRows.Slot.AddSlotRow (
          SequentialGuidCreator.NewGuid (),
          spectrumConditionsRow,
          null,
          true,
          0);
      // These optional columns end up as DB nulls, so code that tests IsXNull treats them as unset
      // rather than zero.
      spectrumConditionsRow.SetFirstValueNull();
      spectrumConditionsRow.SetStepNull();
      spectrumConditionsRow.SetValuesCountNull();
      spectrumConditionsRow.SetCutOffNull();
      slotRow.SetSortOrderNull ();
      // A null Active column reads as true through the Active property.
      slotRow.SetActiveNull();

      return new SlotImpl (newRows, slotRow);
    }

    public static SlotImpl CreateSlotForGeometry (string geometry)
    {
      SpectrumConditionsDS newRows = new SpectrumConditionsDS ();
      // Mode starts as Reflectance. The transmission check below may switch it.
      SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow = newRows.SpectrumConditions.AddSpectrumConditionsRow (
          SequentialGuidCreator.NewGuid (),
          "Reflectance",
          geometry,
          "",
          0,
          0, 0,
          null,
          null,
          null,
          null,
          "",
          null,
          null,
          null,
          0,
          0);

      Constants.BandpassCorrectedState suggestedBandpassCorrected = (spectrumConditionsRow.GetInstrumentType() ?? Constants.InstrumentType.UNKNOWN)
        .GuessBandpassCorrectedState();
      spectrumConditionsRow.BandpassCorrectedState = (int) suggestedBandpassCorrected;

      SpectrumConditionsDS.SlotRow slotRow = newRows.Slot.AddSlotRow (
          SequentialGuidCreator.NewGuid (),
          spectrumConditionsRow,
          geometry,
          true,
          0);

      // If geometry equals the transmission code, Mode becomes Transmission. Any other code keeps
      // Reflectance.
      if (geometry == Constants.GeometryType.GEOMETRY_TRANSMISSION.Code)
      {
        spectrumConditionsRow.Mode = "Transmission";
      }

      spectrumConditionsRow.SetFirstValueNull ();
      spectrumConditionsRow.SetStepNull ();
      spectrumConditionsRow.SetValuesCountNull ();
      spectrumConditionsRow.SetCutOffNull ();
      slotRow.SetSortOrderNull ();
      slotRow.SetActiveNull ();

      return new SlotImpl (newRows, slotRow);
    }

    /// <summary>
    /// Returns null for a null type instead of throwing. Unlike the other two factories, this one
    /// does not set FirstValue, Step, ValuesCount or CutOff to null.
    /// </summary>
    public static SlotImpl CreateSlotForInstrumentType (Constants.InstrumentType instrumentType)
    {
      if (instrumentType == null)
      {
        return null;
      }
      SpectrumConditionsDS newRows = new SpectrumConditionsDS ();
      SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow = newRows.SpectrumConditions.AddSpectrumConditionsRow (
          SequentialGuidCreator.NewGuid (),
          "",
          "",
          null,
          0,
          0, 0,
          null,
          null,
          null,
          null,
          instrumentType.InstrumentId,
          null,
          null,
          null,
          0,
          0);

      Constants.BandpassCorrectedState suggestedBandpassCorrected = (spectrumConditionsRow.GetInstrumentType() ?? Constants.InstrumentType.UNKNOWN)
        .GuessBandpassCorrectedState();
      spectrumConditionsRow.BandpassCorrectedState = (int) suggestedBandpassCorrected;

      SpectrumConditionsDS.SlotRow slotRow = newRows.Slot.AddSlotRow (
          SequentialGuidCreator.NewGuid (),
          spectrumConditionsRow,
          instrumentType.InstrumentId,
          true,
          0);
      slotRow.SetSortOrderNull ();
      slotRow.SetActiveNull();

      return new SlotImpl (newRows, slotRow);
    }

    /// <summary>
    /// Reports false even for slots freshly built by the factories.
    /// </summary>
    public override bool IsNew => false;

    /// <summary>
    /// Follows the slot row's state, not the spectrum-conditions row's.
    /// </summary>
    public override DataRowState RowState => SlotRow.RowState;

    /// <summary>
    /// Defaults showOnlyActive to true.
    /// </summary>
    public static ISlot GetSlot (Guid slotOid)
    {
      return GetSlot (slotOid, true);
    }

    /// <summary>
    /// An empty OID returns UNDEFINED_SLOT without calling the factory. Otherwise it scans the
    /// candidate list the factory returns for showOnlyActive. It returns null when no slot matches.
    /// </summary>
    public static ISlot GetSlot (Guid slotOid, bool showOnlyActive)
    {
      if (slotOid == Guid.Empty)
      {
        return UNDEFINED_SLOT;
      }

      ISlot[] slots = ColibriBusinessObjectFactory.GetAllSlots (showOnlyActive);
      ISlot foundSlot = null;

      // The loop never breaks, so with duplicate OIDs the last match wins.
      foreach (ISlot slot in slots)
      {
        if (slot.OID == slotOid)
        {
          foundSlot = slot;
        }
      }

      return foundSlot;
    }

    public override string ToString ()
    {
      return Name;
    }

    public SpectrumConditionsDS.SlotRow SlotRow => slotRow;

    public string Name
    {
      get
      {
        if (SlotRow == null)
        {
          return "-";
        }

        return SlotRow.Name;
      }
    }

    /// <summary>
    /// Checks whether the given conditions' geometry type is compatible with this slot's. Returns
    /// false for null.
    /// </summary>
    public bool IsCompatibleGeometryType (ISpectrumConditions spectrumConditions)
    {
      if (spectrumConditions == null)
      {
        return false;
      }

      return spectrumConditions.GeometryType.IsCompatibleTo (GeometryType);
    }

    /// <summary>
    /// Created once when the class initialises. It is null when no object factory is set, and that
    /// value is passed as-is to the warning-level helper.
    /// </summary>
    private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

    /// <summary>
    /// A missing value counts as active. This matches the factories, which null this column.
    /// </summary>
    public bool Active
    {
      get
      {
        if (SlotRow.IsActiveNull())
        {
          return true;
        }
        return SlotRow.Active;
      }
    }

    /// <summary>
    /// ImportRow copies both rows into a new dataset, so edits to the clone leave this slot's rows
    /// untouched. Index 0 is the only slot row because the new table starts empty.
    /// </summary>
    public ISlot Clone ()
    {
      SpectrumConditionsDS newRows = new SpectrumConditionsDS ();
      newRows.SpectrumConditions.ImportRow (SpectrumConditionsRow.DataRow);
      newRows.Slot.ImportRow (SlotRow);
      SpectrumConditionsDS.SlotRow newSlotRow = newRows.Slot[0];
      return new SlotImpl (newRows, newSlotRow);
    }

    /// <summary>
    /// Taken from the geometry type.
    /// </summary>
    public int DefaultSequence => GeometryType.DefaultSequence;

    /// <summary>
    /// Passes false for compatible geometries. A slot contains the conditions only when that strict
    /// check yields LEVEL_0.
    /// </summary>
    public bool Contains (ISpectrumConditions spectrumConditions)
    {
      if (spectrumConditions == null)
      {
        return false;
      }

      SPECTRUM_COMPATIBILITY_WARNING warningLevel =
        BusinessLayerHelper.GetSpectrumConditionsWarningLevel (this, spectrumConditions, InstrumentTypeService, false);
      return warningLevel == SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
    }

    /// <summary>
    /// Reads only the dataset's first conditions row. An empty table makes the indexer throw.
    /// </summary>
    public bool Contains (SpectrumConditionsDS spectrumConditions)
    {
      SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow = spectrumConditions.SpectrumConditions[0];
      return Contains ((ISpectrumConditionsRow) spectrumConditionsRow);
    }

    /// <summary>
    /// Wraps the row so that every overload ends in the interface version.
    /// </summary>
    public bool Contains (ISpectrumConditionsRow spectrumConditionsRow)
    {
      return Contains ((ISpectrumConditions) new SpectrumConditionsImpl (spectrumConditionsRow));
    }

    /// <summary>
    /// Same check as Contains, but lets the caller widen geometry matching. It widens by default.
    /// </summary>
    public bool ContainsCompatible (ISpectrumConditions spectrumConditions, bool includeCompatibleGeometries = true)
    {
      if (spectrumConditions == null)
      {
        return false;
      }

      SPECTRUM_COMPATIBILITY_WARNING warningLevel =
        BusinessLayerHelper.GetSpectrumConditionsWarningLevel (this, spectrumConditions, InstrumentTypeService, includeCompatibleGeometries);
      return warningLevel == SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
    }

    /// <summary>
    /// As with Contains, only the first conditions row is checked.
    /// </summary>
    public bool ContainsCompatible (SpectrumConditionsDS spectrumConditions, bool includeCompatibleGeometries = true)
    {
      SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow = spectrumConditions.SpectrumConditions[0];
      return ContainsCompatible ((ISpectrumConditionsRow) spectrumConditionsRow, includeCompatibleGeometries);
    }

    public bool ContainsCompatible (ISpectrumConditionsRow spectrumConditionsRow, bool includeCompatibleGeometries = true)
    {
      return ContainsCompatible ((ISpectrumConditions) new SpectrumConditionsImpl (spectrumConditionsRow), includeCompatibleGeometries);
    }

    /// <summary>
    /// Guid.Empty here is the value for UNDEFINED_SLOT, matching what GetSlot returns for an empty
    /// OID.
    /// </summary>
    public override Guid OID
    {
      get
      {
        if (SlotRow != null)
        {
          return SlotRow.Slot_OID;
        }

        return Guid.Empty;
      }
    }

    /// <summary>
    /// Shared slot with no rows. Name shows a dash and OID is Guid.Empty.
    /// </summary>
    public static ISlot UNDEFINED_SLOT = new SlotImpl (null, null);

    public override void Reload ()
    {
      // Slots are static so no reload action required
    }

    /// <summary>
    /// Returns the first slot in factory order whose strict Contains accepts the conditions, or
    /// null if none does.
    /// </summary>
    public static ISlot GetSlot (ISpectrumConditions spectrumConditions)
    {
      ISlot[] allSlots = ColibriBusinessObjectFactory.GetAllSlots ();
      foreach (ISlot slot in allSlots)
      {
        if (slot.Contains (spectrumConditions))
        {
          return slot;
        }
      }

      return null;
    }

    /// <summary>
    /// Same scan as above, fed with the dataset overload of Contains.
    /// </summary>
    public static ISlot GetSlot (SpectrumConditionsDS spectrumConditions)
    {
      ISlot[] allSlots = ColibriBusinessObjectFactory.GetAllSlots ();
      foreach (ISlot slot in allSlots)
      {
        if (slot.Contains (spectrumConditions))
        {
          return slot;
        }
      }

      return null;
    }

    /// <summary>
    /// Maps the specular column case-insensitively. For example, spin or SPIN gives SCI and spex
    /// gives SCE. A null column gives an empty string. Any other value, including an empty one,
    /// gives Wildcard.
    /// </summary>
    public override string DisplaySpecular
    {
      get
      {
        if (SpectrumConditionsRow.IsSpecularNull ())
        {
          return "";
        }

        if (SpectrumConditionsRow.Specular.ToUpper () == "SPIN")
        {
          return "SCI";
        }

        if (SpectrumConditionsRow.Specular.ToUpper () == "SPEX")
        {
          return "SCE";
        }

        return "Wildcard";
      }
    }
  }
}
