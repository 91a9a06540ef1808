/*
 * Empty class in the brand-and-design namespace that declares no members or state.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples.BrandAndDesign;

public class ClassicBrandConversionSettings
{
    
}
