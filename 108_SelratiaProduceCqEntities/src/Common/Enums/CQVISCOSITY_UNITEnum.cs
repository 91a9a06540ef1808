#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    /// <summary>
    /// Starts at 1, so a default 0 value matches no unit; the values match CQViscosityUnitEnum in
    /// the Result namespace.
    /// </summary>
    public enum CQVISCOSITY_UNITEnum
    {
        mPas = 1,
        Ford_Cup_4 = 2,
        DIN_Cup_4 = 3,
        Zahn_Cup_2 = 4,
        Zahn_Cup_EZ_1 = 5,
        Zahn_Cup_EZ_2 = 6,
        Zahn_Cup_EZ_3 = 7,
        Zahn_Cup_EZ_4 = 8,
        Zahn_Cup_EZ_5 = 9,
        Zahn_Cup_Signature_1 = 10,
        Zahn_Cup_Signature_2 = 11,
        Zahn_Cup_Signature_3 = 12,
        Zahn_Cup_Signature_4 = 13,
        Zahn_Cup_Signature_5 = 14
    }

}
