/*
 * Parameter set whose KValues are the eight 1.0 entries inherited from DefaultParametersDto.
 */
namespace Selratia.Compute.Abstractions.Common.Limits
{
    public class CieLabParametersDto : DefaultParametersDto
    {
        public CieLabParametersDto() : base() { }
        
    }
}
