/*
 * Lists the TechnicalNormEnum values for the jetness group, and defines TechnicalNorm, a closed
 * set of named norm instances that register themselves in a shared list. Each static TechnicalNorm
 * field is built through the private constructor, which appends the new instance to AllNorms. Once
 * the class is first used, AllNorms holds every declared norm in declaration order. TechnicalNorm
 * and TechnicalNormEnum are separate types, and the conformance array uses the enum.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Constants;

public static class JetnessConformedTechnicalNorms {
    public static readonly TechnicalNormEnum[] NormsConformedByJetnessMyDin55979Rev1989 = [
        TechnicalNormEnum.Din55979Rev1989
    ];
}

public class TechnicalNorm {
    /// <summary>
    /// Must stay declared before every norm field: static initializers run in textual order, so
    /// moving it below them would make the constructor's Add run on a null list. Capacity 30 is
    /// only the initial size; the 36 norms below make the list grow.
    /// </summary>
    public static readonly List<TechnicalNorm> AllNorms = new(30);
    public static readonly TechnicalNorm AstmD2244Rev11 = new("ASTM D2244-11");
    public static readonly TechnicalNorm AstmD1003Rev11Eps1 = new("ASTM D1003-11e1");
    public static readonly TechnicalNorm AstmE308Rev08 = new("ASTM E308-08");
    public static readonly TechnicalNorm AstmD2244Rev93 = new("ASTM D2244-93");
    public static readonly TechnicalNorm AstmD6131Rev97 = new("ASTM D6163-97");
    public static readonly TechnicalNorm AstmD1925Rev70 = new("ASTM D1925-70");
    public static readonly TechnicalNorm AstmD1925Rev73 = new("ASTM D1925-73");
    public static readonly TechnicalNorm AstmD1925Rev75 = new("ASTM D1925-75");
    public static readonly TechnicalNorm AstmE313Rev73 = new("ASTM E313-73");
    public static readonly TechnicalNorm AstmE313Rev84 = new("ASTM E313-84");
    public static readonly TechnicalNorm AstmE313Rev96 = new("ASTM E313-96");
    public static readonly TechnicalNorm AstmE313Rev05 = new("ASTM E313-05");
    public static readonly TechnicalNorm AstmE313Rev15 = new("ASTM E313-15");
    public static readonly TechnicalNorm AstmD1544 = new("ASTM D1544");
    public static readonly TechnicalNorm Bs8493Rev2008 = new("BS 8493: 2008");
    public static readonly TechnicalNorm Cie15Rev2004 = new("CIE 15:2004");
    public static readonly TechnicalNorm Din6175Part1Rev1986 = new("DIN 6175-1:1986-7");
    public static readonly TechnicalNorm Din6175Part2Rev2001 = new("DIN 6175-2:2001-3");
    public static readonly TechnicalNorm Din53147Rev1993 = new("DIN 53147:1993-01");
    public static readonly TechnicalNorm Din6172Rev2014 = new("DIN 6172:2014-10");
    public static readonly TechnicalNorm Din55979Rev1989 = new("DIN 55979:1989-4");
    public static readonly TechnicalNorm Din55986 = new("DIN 55986");
    public static readonly TechnicalNorm Din55980 = new("DIN 55980");
    public static readonly TechnicalNorm Din6167Rev1980 = new("DIN 6167:1980-01");
    public static readonly TechnicalNorm DinIso6271 = new("DIN ISO 6271");
    public static readonly TechnicalNorm Iso105A05Rev19891201 = new("ISO 105-A04:1989-21-01");
    public static readonly TechnicalNorm Iso2470 = new("ISO 2470-2:2008-11");
    public static readonly TechnicalNorm Iso787Dash26Rev1998 = new("ISO 787-26:1998-03");
    public static readonly TechnicalNorm Iso12647Dash2Rev2013 = new("ISO 12647-2:2013(E)");
    public static readonly TechnicalNorm Iso20654Rev2017E = new("ISO 20654:2017(E)");
    public static readonly TechnicalNorm Iso5dash3Rev2009 = new("ISO 5-3 Third edition 2009");
    public static readonly TechnicalNorm ABerger1959 = new("A. Berger 1959");
    public static readonly TechnicalNorm RHunter1960 = new("R. S. Hunter 1960");
    public static readonly TechnicalNorm G7IdeallianceGuidToPrintProductionV20_1 = new("G7 Idealliance Guide to Print Production V20.1");
    public static readonly TechnicalNorm Din55603Year2003Dash01 = new("DIN 55603:2003-01");
    public static readonly TechnicalNorm Unknown = new("");
    /// <summary>
    /// Set only by the constructor; the private setter keeps outside code from renaming a norm.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Private, so the static fields are the only instances, and each one adds itself to AllNorms
    /// as it is created.
    /// </summary>
    private TechnicalNorm(string name) {
        Name = name;
        AllNorms.Add(this);
    }

    /// <summary>
    /// Returns the display name, for example "CIE 15:2004" for Cie15Rev2004.
    /// </summary>
    public override string ToString() {
        return Name;
    }
}
