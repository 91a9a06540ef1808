/*
 * Wraps CIELABCHART_MODE in three fixed instances, each with a display string, and makes them
 * serializable and comparable by mode. The private constructor appends every instance to
 * AllCieLabChartTypes, which is why that list is declared before them. Serialization writes both
 * the mode and the display string, but deserialization reads only the mode and copies both values
 * from the matching static instance through FromEnum. Equality and hashing use only Type, so a
 * deserialized copy equals the static instance even though it is a separate object.
 */
namespace Selratia.Domain.Constants;

using ConstantsResx = Selratia.Localization.Abstractions.LiteralsResx;

using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using Selratia.Domain.Abstractions;


/// <summary>
/// A save wrapper around the <see cref="CIELABCHART_MODE"/> enumeration.
/// </summary>
[Serializable]
public class CieLabChartType : ISerializable, IEquatable<CieLabChartType>
{
    public static readonly List<CieLabChartType> AllCieLabChartTypes = [];

    /// <summary>
    /// The resource text is read once here, when the class initializes, and then kept in
    /// DisplayString.
    /// </summary>
    public static readonly CieLabChartType Coordinates = new(
        CIELABCHART_MODE.COLOR_COORDINATES, ConstantsResx.CieLabChartTypeCoordinates);

    public static readonly CieLabChartType Inconstancy = new(
        CIELABCHART_MODE.COLOR_INCONSTANCY, ConstantsResx.CieLabChartTypeInconstancy);

    public static readonly CieLabChartType Metamerism = new(
        CIELABCHART_MODE.METAMERISM, ConstantsResx.CieLabChartTypeMetamerism);


    private const string TypePropertyName = "Type";
    private const string DisplayStringPropertyName = "DisplayString";


    [ModelProperty(PropertyAlias = "Ty")]
    public CIELABCHART_MODE Type { get; }

    [ModelProperty(PropertyAlias = "DiSt")]
    public string DisplayString { get; }


    private CieLabChartType(CIELABCHART_MODE type, string displayString)
    {
        this.Type = type;
        this.DisplayString = displayString;
        AllCieLabChartTypes.Add(this);
    }



    #region ISerializable implementation

    public void GetObjectData(
        SerializationInfo info,
        StreamingContext context)
    {
        info.AddValue(TypePropertyName, this.Type);
        info.AddValue(DisplayStringPropertyName, this.DisplayString);
    }


    public CieLabChartType(
        SerializationInfo info,
        StreamingContext context)
    {
        // The stored display string is ignored. An unknown integer makes FromEnum throw, so no
        // object is created with a mode outside the three instances.
        CieLabChartType fromEnum = FromEnum((CIELABCHART_MODE)info.GetInt32(TypePropertyName));
        this.Type = fromEnum.Type;
        this.DisplayString = fromEnum.DisplayString;
    }

    #endregion


    public static CieLabChartType FromEnum(CIELABCHART_MODE cielabchartMode)
    {
        switch (cielabchartMode)
        {
            case CIELABCHART_MODE.COLOR_COORDINATES:
                return Coordinates;
            case CIELABCHART_MODE.COLOR_INCONSTANCY:
                return Inconstancy;
            case CIELABCHART_MODE.METAMERISM:
                return Metamerism;
            default:
                throw new Exception("Could not parse given enum: " + cielabchartMode.ToString());
        }
    }


    #region Equals

    public override bool Equals(object? o)
    {
        // Requires the exact runtime type, so an instance of a derived class never equals this one
        // through this overload.
        return o is not null && o.GetType() == typeof(CieLabChartType) && this.Equals(o as CieLabChartType);
    }


    public override int GetHashCode()
    {
        return this.Type.GetHashCode();
    }


    public bool Equals(CieLabChartType? other)
    {
        // When other is null, other?.Type is null and the enum's Equals returns false.
        return this.Type.Equals(other?.Type);
    }


    public static bool operator ==(CieLabChartType? type1, CieLabChartType? type2)
    {
        // Two nulls are equal and a null on the left alone is unequal; otherwise Equals compares
        // the modes.
        if (type1 is null)
        {
            return type2 is null;
        }

        return type1.Equals(type2);
    }

    public static bool operator !=(CieLabChartType? type1, CieLabChartType? type2)
    {
        return !(type1 == type2);
    }

    #endregion
}
