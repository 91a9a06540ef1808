/*
 * Lists illuminants by numeric value; members without a value count on from the previous one, so
 * D65 is 0 and F2 is 4.
 */
namespace MireRix {
    public enum Cm2X00IlluminantEnum {
        
        D65,
        
        D50,
        
        C,
        
        A,
        
        F2,
        
        F7 = 6,
        
        F11 = 9,

        /// <summary>
        /// None and NotSupported have the fixed values 11 and 99.
        /// </summary>
        None = 11,

        NotSupported = 99
    }
}
