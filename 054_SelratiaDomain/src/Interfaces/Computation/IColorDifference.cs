using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     A store for calculated color differences. Only the ones assigned in MergeForSimviewMode(CalculationSet set) are
///     to be considered.
/// </summary>
public interface IColorDifference
{
    /// <summary>
    ///     returns the theoretical color difference code to be displayed withe readings.
    /// </summary>
    string Code { get; }


    /// <summary>
    /// Lab/LCh coordinates of the standard that every difference in this store is measured from.
    /// </summary>
    IColorCoordLabCh StandardLabCh { get; }
    /// <summary>
    /// Lab/LCh coordinates of the sample, compared against the standard under the same illuminant
    /// and observer.
    /// </summary>
    IColorCoordLabCh SampleLabCh { get; }

    /// <summary>
    ///     illuminant for color coordinates of this currently selected standard
    /// </summary>
    StdIlluminant Illuminant { get; }

    /// <summary>
    ///     observer for color coordinates of this currently selected standard
    /// </summary>
    StdObserver Observer { get; }


    #region eCmc

    /// <summary>
    ///     Value DeltaE94_F
    /// </summary>
    double E94kL { get; }

    /// <summary>
    ///     Value DeltaE94
    /// </summary>
    double E94kC { get; }

    /// <summary>
    ///     Value DeltaE94_G
    /// </summary>
    double E94kH { get; }

    /// <summary>
    ///     Value DeltaECmc_F
    /// </summary>
    double CmcL { get; }

    /// <summary>
    ///     Value DeltaECmc
    /// </summary>
    double CmcC { get; }

    #endregion eCmc

    #region eE00

    /// <summary>
    ///     DeltaE00_F so wie bisher DeltaE94_F. Experte wird noch abgeglichen
    /// </summary>
    double E00kL { get; }

    /// <summary>
    ///     DeltaE00_C Werte auf Excel anpassen
    /// </summary>
    double E00kC { get; }

    /// <summary>
    ///     DeltaE00_G so wie bisher DeltaE40_G
    /// </summary>
    double E00kH { get; }

    #endregion eE00

    /// <summary>
    ///     Spekulare Beobachtungswinkel vom Display gemäß SVN Version 206
    /// </summary>
    double AspecularAngle { get; }

    #region eCIE76

    /// <summary>
    ///     Color Diff CIE 1976
    /// </summary>
    IDeltaELabCHResult CIEDeltaELabCHResult { get; }

    /// <summary>
    ///     delta E Lab
    /// </summary>
    double dE { get; }

    /// <summary>
    ///     delta L in Lab
    /// </summary>
    double dL { get; }

    /// <summary>
    ///     delta a in Lab
    /// </summary>
    double da { get; }

    /// <summary>
    ///     delta b in Lab
    /// </summary>
    double db { get; }

    /// <summary>
    ///     delta C in Lab
    /// </summary>
    double dC { get; }

    /// <summary>
    ///     delta H in Lab
    /// </summary>
    double dH { get; }

    #endregion eCIE76

    #region DIN 6175/2

    /// <summary>
    ///     called DeltaDINabc by Verivide
    /// </summary>
    double DeltaDIN6175_2 { get; }

    /// <summary>
    ///     called DeltaDINabc_Paintout by Verivide
    /// </summary>
    double DeltaDIN6175_2_paintout { get; }

    #endregion DIN 6175/2

    /// <summary>
    /// Grey scale rating derived from the colour difference, on the ISO scale.
    /// </summary>
    double GreyScaleISO { get; }

    #region Staining Scale Rating

    /// <summary>
    /// Staining scale rating per ISO 105-A04, kept next to the grey scale difference it is graded
    /// from.
    /// </summary>
    double StainingScaleRatingIso105A04 { get; }

    /// <summary>
    /// Grey scale difference per ISO 105-A04 that the staining rating above is based on.
    /// </summary>
    double GreyScaleDifferenceIso105A04 { get; }

    #endregion Staining Scale Rating

    #region FMC2

    /// <summary>
    ///     Metamerism index according to CIE 40
    /// </summary>
    double Fmc2 { get; }

    /// <summary>
    ///     elencor Farbabstand E94 (Cie Dokument 303-87)
    /// </summary>
    double E94 { get; }

    #endregion FMC2

    #region ECIE9a

    /// <summary>
    ///     call result of E9a
    /// </summary>
    IE2000Result DeltaE2000Result { get; }

    /// <summary>
    ///     call result of E9a
    /// </summary>
    double DeltaE2000 { get; }

    /// <summary>
    ///     Note: delta L' 2000 in ECIE9a Infoview
    /// </summary>
    double DeltaLprimeE2000 { get; }

    /// <summary>
    ///     Note: delta C' 2000 in ECIE9a Infoview
    /// </summary>
    double DeltaCprimeE2000 { get; }

    /// <summary>
    ///     Note: delta H' 2000 in ECIE9a Infoview
    /// </summary>
    double DeltaHprimeE2000 { get; }

    #endregion ECIE9a

    #region SelreRel

    /// <summary>
    ///     SelreRel color difference. typically aspecular. Don't calculate this in CTQ databases.
    /// </summary>
    IDeltaELabCHResult HunterDeltaELabChResult { get; }

    /// <summary>
    ///     SelreRel color difference. typically aspecular. Don't calculate this in CTQ databases.
    /// </summary>
    double SelreRelDeltaE { get; }

    /// <summary>
    ///     SelreRel delta L
    /// </summary>
    double HunterDeltaL { get; }

    /// <summary>
    ///     SelreRel delta a
    /// </summary>
    double SelreRelDeltaA { get; }

    /// <summary>
    ///     SelreRel delta b
    /// </summary>
    double HunterDeltaB { get; }

    /// <summary>
    ///     SelreRel delta Ab
    /// </summary>
    double HunterDeltaAb { get; }

    #endregion SelreRel

    #region eDeltaXYZxy

    /// <summary>
    ///     DeltaXYZxy Result object
    /// </summary>
    IDeltaXYZxyResult DeltaXYZxyResult { get; }

    /// <summary>
    ///     delta X in XYZ Farbraum
    /// </summary>
    double DeltaX { get; }

    /// <summary>
    ///     delta Y in XYZ Farbraum
    /// </summary>
    double DeltaY { get; }

    /// <summary>
    ///     delta Z in XYZ Farbraum
    /// </summary>
    double DeltaZ { get; }

    /// <summary>
    ///     delta x in XYZ Farbraum
    /// </summary>
    double Deltax { get; }

    /// <summary>
    ///     delta y in XYZ Farbraum
    /// </summary>
    double Deltay { get; }

    #endregion eDeltaXYZxy

    #region CMC

    /// <summary>
    ///     Cmc Color difference result
    /// </summary>
    ICmcResult ResultCmc { get; }

    /// <summary>
    ///     Cmc Color difference
    /// </summary>
    double DeltaCMC { get; }


    /// <summary>
    ///     delta L in CMC
    /// </summary>
    double DeltaLcmc { get; }

    /// <summary>
    ///     delta C in CMC
    /// </summary>
    double DeltaCcmc { get; }

    /// <summary>
    ///     delta H in CMC
    /// </summary>
    double DeltaHcmc { get; }


    /// <summary>
    ///     S value calculated during Cmc calculation
    /// </summary>
    double SValue { get; }

    #endregion CMC

    /// <summary>
    /// Groups the GE-style differences in chroma, Y and chromaticity x/y in one result.
    /// </summary>
    IDeltaGeResult DeltaGeResult { get; }
}
