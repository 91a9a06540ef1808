using System;

namespace Selratia.Domain.Constants;

// <summary>
// Well, these are artificial conditions only. Want to know the reason? Here you go:
// 1. there is NO ingredient spectrum condition at all!!!! ... so what? ... artificial...
// 2. split wave length counts 16, 31 and 36 ... strange as heaven and hell are ... artificial ...
// 3. we know that the "auto populated" ingredient/standard spectrum condition FLAG is named like the SPC condition ... no surprise, artificial...
// </summary>
public static class ArtificialSpectrumConditions
{
    /// <summary>
    /// Fixed standard id used for 16 wavelength spectra. The 31 and 36 ids below work the same way,
    /// one fixed id for each wavelength count.
    /// </summary>
    public static readonly Guid StdOidFor16Wavelengths = new Guid("0ECCB917-925A-4F8F-816C-D14515DAFC2D");

    public static readonly Guid StdOidFor31Wavelengths = new Guid("720824C5-9B15-44C1-BAFB-5E022BCB66E9");

    public static readonly Guid StdOidFor36Wavelengths = new Guid("86C59A59-7ED4-4542-B30C-37D724608C74");
}
