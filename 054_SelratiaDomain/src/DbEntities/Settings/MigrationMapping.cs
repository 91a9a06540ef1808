/*
 * Maps a source folder to a target folder together with a color-quality template Guid, each stored
 * through SetValuePersistent.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.Settings
{
    public class MigrationMapping : ModelBase
    {
        public MigrationMapping() { }

        /// <summary>
        /// Chains to the parameterless constructor, then assigns through the properties rather than
        /// the fields, so each value passes through SetValuePersistent. Nothing here rejects
        /// Guid.Empty or a source equal to the target.
        /// </summary>
        public MigrationMapping(Guid newSourceFolder, Guid newTargetFolder, Guid newColorQualityTemplateOid) : this()
        {
            SourceFolder = newSourceFolder;
            TargetFolder = newTargetFolder;
            ColorQualityTemplateOid = newColorQualityTemplateOid;
        }

        private Guid sourceFolder;
        [ModelProperty(PropertyAlias = "SoFo")]
        public Guid SourceFolder
        {
            get => sourceFolder;
            set => SetValuePersistent(ref sourceFolder, value);
        }
        
        private Guid targetFolder;
        [ModelProperty(PropertyAlias = "TaFo")]
        public Guid TargetFolder
        {
            get => targetFolder;
            set => SetValuePersistent(ref targetFolder, value);
        }

        private Guid colorQualityTemplateOid;
        [ModelProperty(PropertyAlias = "CQTe")]
        public Guid ColorQualityTemplateOid
        {
            get => colorQualityTemplateOid;
            set => SetValuePersistent(ref colorQualityTemplateOid, value);
        }
    }
}
