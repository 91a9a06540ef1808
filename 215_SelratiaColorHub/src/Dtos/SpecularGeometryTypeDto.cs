/*
 * Pairs a display name with a code, both settable after construction, with no validation of
 * either.
 */
namespace Selratia.ColorHub.Dtos
{
    public class SpecularGeometryTypeDto
    {

        public SpecularGeometryTypeDto(string displayName, string code)
        {
            DisplayName = displayName;
            Code = code;
        }

        public string DisplayName { get; set; }

        public string Code { get; set; }


    }
}
