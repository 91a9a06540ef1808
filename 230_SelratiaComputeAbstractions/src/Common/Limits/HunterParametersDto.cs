/*
 * Adds nothing to DefaultParametersDto, so its KValues are eight 1.0 entries.
 */
namespace Selratia.Compute.Abstractions.Common.Limits
{
    public class HunterParametersDto : DefaultParametersDto
    {
        public HunterParametersDto() : base()
        {

        }
    }
}
