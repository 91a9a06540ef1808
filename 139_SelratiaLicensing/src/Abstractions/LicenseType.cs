using System;

namespace Selratia.Licensing.Abstractions;

/// <summary>
/// The programs a licence is issued for; a licence file stores these flags as a number.
/// </summary>
[Flags]
public enum LicenseType
{
    Colibri = 1,
    Emeas = 2,
    All = Colibri | Emeas,
}
