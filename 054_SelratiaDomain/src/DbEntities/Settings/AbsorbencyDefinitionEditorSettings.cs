/*
 * Editor state record holding a flag, several last-picked Guids and two Guid lists. The lists are
 * created lazily, so reading them never returns null.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings
{
    public class AbsorbencyDefinitionEditorSettings
    {
        [ModelProperty(PropertyAlias = "OnRe")]
        public bool ShowOnlyRecommendedCalibrationSamples { get; set; }

        [ModelProperty(PropertyAlias = "LaSeCaSa")]
        public Guid LastSelectedCalibrationSampleOid { get; set; }

        private List<Guid> lastColorantSetOids;

        [ModelProperty(PropertyAlias = "LaCoSe")]
        public List<Guid> LastColorantSetOids
        {
            // The first read stores a new empty list in the field, so later reads return that same
            // instance and callers can add to it directly. Assigning null only clears the field,
            // and the next read creates a fresh empty list.
            get => lastColorantSetOids ?? (lastColorantSetOids = new List<Guid>());
            set => lastColorantSetOids = value;
        }

        [ModelProperty(PropertyAlias = "LtCoSe")]
        public Guid LastColorantSetOid { get; set; }

        private List<Guid> lastSubstrateOids;

        [ModelProperty(PropertyAlias = "LaSu")]
        public List<Guid> LastSubstrateOids
        {
            get => lastSubstrateOids ?? (lastSubstrateOids = new List<Guid>());
            set => lastSubstrateOids = value;
        }

        [ModelProperty(PropertyAlias = "LtSu")]
        public Guid LastSubstrateOid { get; set; }
    }
}
