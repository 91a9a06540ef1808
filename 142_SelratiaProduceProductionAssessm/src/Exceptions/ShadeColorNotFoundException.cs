/*
 * Signals that a shade color was not found, looked up either by name or by id. The code and title
 * come from the ShadeColorNotFound metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class ShadeColorNotFoundException : DomainException
    {
        public ShadeColorNotFoundException() { }

        /// <summary>
        /// A name goes under "shade_name" and a Guid under "shade_id", so the key shows which
        /// lookup failed.
        /// </summary>
        public ShadeColorNotFoundException(string shadeName)
        {
            Details.Add("shade_name", shadeName);
        }

        public ShadeColorNotFoundException(Guid shadeId)
        {
            Details.Add("shade_id", shadeId.ToString());
        }

        public override string ErrorCode => ErrorMetadata.ShadeColorNotFound.Code;

        public override string Title => ErrorMetadata.ShadeColorNotFound.Title;
    }
}
