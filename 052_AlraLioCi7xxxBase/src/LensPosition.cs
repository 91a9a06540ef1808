/*
 * Defines a fixed set of lens positions as static instances that register themselves by Id in a
 * shared dictionary while the type initializes. The static lookups read only that dictionary. Each
 * position carries a localized label, an XdsCode, an optional diameter, the private position types
 * it serves and the instruments it fits. Callers filter the set by instrument and measurement
 * mode, or resolve a stored Id back to an instance, falling back to Auto.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;

namespace AlraLioCi7xxxBase;

public class LensPosition
{
    /// <summary>
    /// Static initializers run in textual order, so this dictionary must stay above the instances,
    /// because each constructor adds to it. A repeated Id makes Add throw, and the type then fails
    /// to initialize.
    /// </summary>
    private static readonly Dictionary<string, LensPosition> AllElementsDictionary = new();

    /// <summary>
    /// Auto is the only position listing PositionType.Haze, so it is the only result for Haze mode.
    /// It is also what Default returns for unknown Ids, and it has no diameter.
    /// </summary>
    public static readonly LensPosition Auto = new(
        () => SpectroLiteralsResx.AUTO,
        "auto",
        "Auto",
        null,
        [
            PositionType.Reflectance, PositionType.DirectTransmittance, PositionType.TotalTransmittance,
            PositionType.Haze
        ],
        [
            InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810,
            InstrumentType.AlraLioCi7861
        ]
    );

    /// <summary>
    /// The Id keeps the decimal point ("R3.5") while the XdsCode drops it ("R35"). FromIdOrDefault
    /// matches only Ids, so "R35" falls back to Auto.
    /// </summary>
    public static readonly LensPosition R35 = new(
        () => SpectroLiteralsResx.R35,
        "R3.5",
        "R35",
        3.5,
        [PositionType.Reflectance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]
    );

    public static readonly LensPosition R6 = new(() => SpectroLiteralsResx.R6, "R6", "R6", 6, [PositionType.Reflectance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    /// <summary>
    /// R10 and R25 also list AlraLioCi7510, so for that instrument a reflectance mode yields only
    /// Auto, R10 and R25.
    /// </summary>
    public static readonly LensPosition R10 = new(() => SpectroLiteralsResx.R10, "R10", "R10", 10, [PositionType.Reflectance],
        [
            InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810,
            InstrumentType.AlraLioCi7861
        ]);

    public static readonly LensPosition R17 = new(() => SpectroLiteralsResx.R17, "R17", "R17", 17, [PositionType.Reflectance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    public static readonly LensPosition R25 = new(() => SpectroLiteralsResx.R25, "R25", "R25", 25, [PositionType.Reflectance],
        [
            InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810,
            InstrumentType.AlraLioCi7861
        ]);

    public static readonly LensPosition T35 = new(() => SpectroLiteralsResx.T35, "T35", "T35", 3.5,
        [PositionType.TotalTransmittance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    public static readonly LensPosition T6 = new(() => SpectroLiteralsResx.T6, "T6", "T6", 6, [PositionType.TotalTransmittance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    public static readonly LensPosition T10 = new(() => SpectroLiteralsResx.T10, "T10", "T10", 10, [PositionType.TotalTransmittance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    public static readonly LensPosition T17 = new(() => SpectroLiteralsResx.T17, "T17", "T17", 17, [PositionType.TotalTransmittance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    public static readonly LensPosition T25 = new(() => SpectroLiteralsResx.T25, "T25", "T25", 25, [PositionType.TotalTransmittance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    /// <summary>
    /// Direct has no diameter and serves only DirectTransmittance, so Direct mode offers Auto and
    /// this position.
    /// </summary>
    public static readonly LensPosition Direct = new(() => SpectroLiteralsResx.Direct, "Direct", "DIRECT", null,
        [PositionType.DirectTransmittance],
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    /// <summary>
    /// Invoked on every ToString, so the label is read from the localized resources when shown
    /// rather than fixed at initialization.
    /// </summary>
    private readonly System.Func<string> literalDelegate;

    private readonly List<InstrumentType> compatibility;
    private readonly List<PositionType> positionTypes;

    private LensPosition(System.Func<string> literalDelegate, string id, string xdsCode, double? diameter,
        List<PositionType> positionTypes, List<InstrumentType> compatibility)
    {
        this.literalDelegate = literalDelegate;
        Id = id;
        XdsCode = xdsCode;
        Diameter = diameter;
        this.positionTypes = positionTypes;
        this.compatibility = compatibility;
        // Registration uses Id, so it must follow the assignment above.
        AllElementsDictionary.Add(Id, this);
    }

    public string Id { get; }
    public string XdsCode { get; }
    public double? Diameter { get; }

    public static List<LensPosition> CompatibleElements(InstrumentType instrumentType)
    {
        // Ignores position type and mixes reflectance and transmittance entries. An instrument in
        // no list yields an empty list.
        return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
    }

    /// <summary>
    /// Maps the mode to one position type and returns the positions that have it and fit the
    /// instrument. Example: AlraLioCi7610 with Sce takes the reflectance branch and yields Auto,
    /// R35, R6, R10, R17 and R25.
    /// </summary>
    public static List<LensPosition> CompatibleElements(InstrumentType instrumentType, MeasurementMode measurementMode)
    {
        if (measurementMode == MeasurementMode.Haze)
        {
            // no options to pick for Haze
            return AllElementsDictionary.Values.Where(e =>
                e.compatibility.Contains(instrumentType) &&
                e.positionTypes.Contains(PositionType.Haze)
            ).ToList();
        }

        if (measurementMode == MeasurementMode.Direct)
        {
            return AllElementsDictionary.Values.Where(e =>
                e.compatibility.Contains(instrumentType) &&
                e.positionTypes.Contains(PositionType.DirectTransmittance)
            ).ToList();
        }

        // True for Sci, Sce and SciSce. A null mode throws here, because the checks above only
        // compare references.
        if (measurementMode.IsAReflectanceMode)
        {
            return AllElementsDictionary.Values.Where(e =>
                e.compatibility.Contains(instrumentType) &&
                e.positionTypes.Contains(PositionType.Reflectance)
            ).ToList();
        }

        // Reached by Total and by any other non-reflectance mode.
        return AllElementsDictionary.Values.Where(e =>
            e.compatibility.Contains(instrumentType) &&
            e.positionTypes.Contains(PositionType.TotalTransmittance)
        ).ToList();
    }

    public override string ToString()
    {
        return literalDelegate();
    }

    public static LensPosition FromIdOrDefault(string id, InstrumentType instrumentType)
    {
        // Default ignores the instrument and returns Auto. A null id makes ContainsKey throw
        // instead of falling back.
        if (AllElementsDictionary.ContainsKey(id) == false) return Default(instrumentType);

        return AllElementsDictionary[id];
    }

    public static LensPosition Default(InstrumentType e)
    {
        return Auto;
    }

    /// <summary>
    /// Used only by the mode filter above; Auto lists all four values.
    /// </summary>
    private enum PositionType
    {
        Reflectance,
        DirectTransmittance,
        TotalTransmittance,
        Haze
    }
}
