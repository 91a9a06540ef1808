/*
 * Mutable row pairing an original standard with a proposed replacement standard. Each side carries
 * a Guid, a name and a render-only color preview. The original side also lists the designs that
 * contain it, both as Guids and as CSV text. DeltaE holds the color difference between the two
 * standards and is nullable, so a row can exist without one.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Tuples.ColorRationalization
{
    public class ColorRationalizationItem
    {
        // OriginalStandard
        public Guid OidOfOriginalStandard { get; set; }
        public string ColorPreviewOfOriginalStandard { get; set; } // for rendering, MUST NOT be persisted
        public string NameOfOriginalStandard { get; set; }
        public IList<Guid> OidsOfDesignsContainingTheOriginalStandard { get; set; }
        public string DesignsContainingTheOriginalStandardAsCsv { get; set; }

        // ReplacementStandard
        public Guid OidOfReplacementStandard { get; set; }
        public string ColorPreviewOfReplacementStandard { get; set; } // for rendering, MUST NOT be persisted
        public string NameOfReplacementStandard { get; set; }
        public double? DeltaEOriginalToReplacementStandard { get; set; }
    }
}
