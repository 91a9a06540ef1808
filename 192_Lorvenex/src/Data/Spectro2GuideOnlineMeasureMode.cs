/*
 * Declares the online measuring mode, each member tagged with a user-type value under
 * OnlineMeasTypeEnum.
 */
using Lorvenex.Data.Common;
using Lorvenex.Data.Annotations;

namespace Lorvenex.Data
{
    [EnumUserType("OnlineMeasTypeEnum")]
    public enum Spectro2GuideOnlineMeasureMode
    {
        [EnumUserTypeValue("Triggered")]
        Triggered = 0,
        [EnumUserTypeValue("Continuous")]
        Continuous = 1
    };    
}
