/*
 * Builds a display row for one absorbency definition. It copies the definition's ids, name and
 * factor, then takes the colorant set name and the substrate name from two preview objects. The
 * constructor throws if either preview's Oid differs from the id copied from the definition, so a
 * row is never built that pairs a definition with another set's or substrate's name.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using ObriLin.Core.Notification;

namespace Selratia.Ui.AbsorbencyDefinitionEditor.Models
{
    public class AbsorbencyDefinitionUiModel : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
    {
        public AbsorbencyDefinitionUiModel(AbsorbencyDefinition absorbencyDefinition, IColorantSetPreview colorantSetPreview, Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewSubstrate previewSubstrate)
        {
            Check.ArgumentNullCheck(absorbencyDefinition, nameof(absorbencyDefinition), ".ctor");
            Check.ArgumentNullCheck(colorantSetPreview, nameof(colorantSetPreview), ".ctor");
            Check.ArgumentNullCheck(previewSubstrate, nameof(previewSubstrate), ".ctor");

            Oid = absorbencyDefinition.Oid;
            Name = absorbencyDefinition.Name;
            ColorantSetOid = absorbencyDefinition.ColorantSetOid;
            SubstrateOid = absorbencyDefinition.SubstrateOid;
            Factor = absorbencyDefinition.Factor;

            
            // This compares against the property copied above, so the copies must come first; a
            // mismatch throws with both Guids in the message.
            if (colorantSetPreview.Oid != ColorantSetOid)
            {
             throw new InvalidOperationException($"Consistency check failed - ColorantSetOids don't match: '{colorantSetPreview.Oid}' vs. '{ColorantSetOid}'.");   
            }
            ColorantSetName = colorantSetPreview.Name;
            
            // The cast reads Oid through IEntity<Guid>, the same Oid type that SubstrateOid holds.
            if (((IEntity<Guid>)previewSubstrate).Oid != SubstrateOid)
            {
                throw new InvalidOperationException($"Consistency check failed - SubstrateOids don't match: '{((IEntity<Guid>)previewSubstrate).Oid}' vs. '{SubstrateOid}'.");   
            }
            SubstrateName = previewSubstrate.Name;
            
        }
        public Guid Oid { get; set; }

        public string Name { get; }

        public string ColorantSetName { get; }
        
        public string SubstrateName { get; }
        
        internal Guid ColorantSetOid { get; }
        internal Guid SubstrateOid { get; }
        
        /// <summary>
        /// Copied as is, so a definition without a factor gives null here.
        /// </summary>
        public double? Factor { get; }
    }
}
