/*
 * Two separate color-strength enums whose numbers don't line up by meaning. A cast between them
 * pairs members by number only: RALLETECMethod is 6, while ColorStrengthRalletec is 3.
 * ColorStrengthMethodEnum is numbered implicitly from 0 to 15, so reordering its members changes
 * their values.
 */
namespace Selratia.Domain.Constants
{
    public enum COLORSTRENGTH_METHOD
    {
        NONE = 0,
        ISO787_24_1995 = 1,
        ISO787_26_1998_Draft = 2,
        DIN55986_smallestXYZ = 3,
        DIN55986_Y = 4,
        DIN55986_ColorDepthMethod = 5,
        RALLETECMethod = 6,
        Wavelength = 7,
        MaxAbsorbance = 8
    }

    public enum ColorStrengthMethodEnum
    {
        None,
        ColorStrengthDin,
        ColorStrengthColorDepth,
        ColorStrengthRalletec,
        ColorStrengthLambdaMaxSwl,
        ColorStrengthUserSwl,
        ColorStrengthX,
        ColorStrengthY,
        ColorStrengthZ,
        ColorStrengthSum,
        ColorStrengthWsum,
        ColorStrengthConcentrationThickness,
        ColorDepthSelf,
        WavelengthRanged,
        FatiAbsolute,
        ADJUST_CS_GALL,
    };
}
