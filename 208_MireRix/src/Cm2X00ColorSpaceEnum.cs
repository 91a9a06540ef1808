/*
 * Lists the colour spaces; Lab to Xyz take the implicit values 0 to 4, while the E00 members are
 * fixed at 18 and 19.
 */
namespace MireRix {
    
    
    public enum Cm2X00ColorSpaceEnum {
        
        Lab,
        
        Lch,
        
        LchCmc11,
        
        LchCmc21,
        
        Xyz,

        LabE00 = 18,

        LchE00 = 19
    }
}
