/*
 * Technical norms a calculation can follow, passed as targetNorm to the whiteness, tinting and
 * yellowness interfaces. Each revision of a norm is its own member, and values are implicit from 0
 * in declaration order.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum TechnicalNormEnum
{
    /// <summary>
    /// This first member is 0 and therefore the default, so an unset targetNorm means this norm and
    /// not Unknown.
    /// </summary>
    [Display(Name = nameof(AstmD2244Rev11))]
    AstmD2244Rev11,
    [Display(Name = nameof(AstmD1003Rev11Eps1))]
    AstmD1003Rev11Eps1,
    [Display(Name = nameof(AstmE308Rev08))]
    AstmE308Rev08,
    [Display(Name = nameof(AstmD2244Rev93))]
    AstmD2244Rev93,
    [Display(Name = nameof(AstmD6131Rev97))]
    AstmD6131Rev97,
    /// <summary>
    /// The three AstmD1925 members and the five AstmE313 members are separate values, so a switch
    /// on the norm has to list every revision it supports.
    /// </summary>
    [Display(Name = nameof(AstmD1925Rev70))]
    AstmD1925Rev70,
    [Display(Name = nameof(AstmD1925Rev73))]
    AstmD1925Rev73,
    [Display(Name = nameof(AstmD1925Rev75))]
    AstmD1925Rev75,
    [Display(Name = nameof(AstmE313Rev73))]
    AstmE313Rev73,
    [Display(Name = nameof(AstmE313Rev84))]
    AstmE313Rev84,
    [Display(Name = nameof(AstmE313Rev96))]
    AstmE313Rev96,
    [Display(Name = nameof(AstmE313Rev05))]
    AstmE313Rev05,
    [Display(Name = nameof(AstmE313Rev15))]
    AstmE313Rev15,
    [Display(Name = nameof(AstmD1544))]
    AstmD1544,
    [Display(Name = nameof(Bs8493Rev2008))]
    Bs8493Rev2008,
    [Display(Name = nameof(Cie15Rev2004))]
    Cie15Rev2004,
    [Display(Name = nameof(Din6175Part1Rev1986))]
    Din6175Part1Rev1986,
    [Display(Name = nameof(Din6175Part2Rev2001))]
    Din6175Part2Rev2001,
    [Display(Name = nameof(Din53147Rev1993))]
    Din53147Rev1993,
    [Display(Name = nameof(Din6172Rev2014))]
    Din6172Rev2014,
    [Display(Name = nameof(Din55979Rev1989))]
    Din55979Rev1989,
    [Display(Name = nameof(Din55986))] Din55986,
    [Display(Name = nameof(Iso105A05Rev19891201))]
    Iso105A05Rev19891201,
    [Display(Name = nameof(Iso2470))] Iso2470,
    [Display(Name = nameof(Iso787Dash26Rev1998))]
    Iso787Dash26Rev1998,
    [Display(Name = nameof(Iso12647Dash2Rev2013))]
    Iso12647Dash2Rev2013,
    [Display(Name = nameof(Iso20654Rev2017E))]
    Iso20654Rev2017E,
    [Display(Name = nameof(Iso5dash3Rev2009))]
    Iso5dash3Rev2009,
    [Display(Name = nameof(ABerger1959))]
    ABerger1959,
    /// <summary>
    /// Unknown is 29, and three more norms follow at 30 to 32, so it is not an upper bound on valid
    /// values.
    /// </summary>
    [Display(Name = nameof(Unknown))] Unknown,
    [Display(Name = nameof(Din6167Rev1980))]
    Din6167Rev1980,
    [Display(Name = nameof(RHunter1960))]
    RHunter1960,
    [Display(Name = nameof(DinIso6271))] DinIso6271
}
