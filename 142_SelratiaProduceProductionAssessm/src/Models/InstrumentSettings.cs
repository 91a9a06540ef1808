/*
 * Holds four instrument settings as strings in a record, so two instances are equal when all four
 * strings match, and with-expressions can copy one while changing single values through the init
 * setters.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public record InstrumentSettings
    {
        public InstrumentSettings(string Geometry,
                                  string Aperture,
                                  string Filter,
                                  string Resolution)
        {
            this.Geometry = Geometry;
            this.Aperture = Aperture;
            this.Filter = Filter;
            this.Resolution = Resolution;
        }

        public string Geometry { get; init; }
        public string Aperture { get; init; }
        public string Filter { get; init; }
        public string Resolution { get; init; }

        /// <summary>
        /// The out parameters follow the constructor's order, so var (g, a, f, r) = settings
        /// mirrors new InstrumentSettings(g, a, f, r).
        /// </summary>
        public void Deconstruct(out string Geometry,
                                out string Aperture,
                                out string Filter,
                                out string Resolution)
        {
            Geometry = this.Geometry;
            Aperture = this.Aperture;
            Filter = this.Filter;
            Resolution = this.Resolution;
        }
    }
}
