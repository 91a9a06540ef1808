/*
 * Represents one search result: a string id plus a dictionary of properties keyed by string,
 * together with a Guid Oid generated when the instance is built.
 */
using System.ComponentModel;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Ui.ProductionAssessment.Models
{
    public class ProductionAssessmentSearchResult : INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
    {
        public ProductionAssessmentSearchResult(string id, Dictionary<string, ProductionAssessmentSearchResultProperty> properties)
        {
            // Every instance gets a new sequential Guid, so two results built with the same id
            // still have different Oids; Oid stays settable afterwards.
            Oid = SequentialGuidCreator.NewGuid();
            Id = id;
            // The dictionary is kept by reference, so later changes the caller makes to it show
            // through Properties.
            Properties = properties;
        }
        
        public string Id { get; }
        public Dictionary<string, ProductionAssessmentSearchResultProperty> Properties { get; }
        public event PropertyChangedEventHandler? PropertyChanged;

        #region IHasReadableOid<Guid> Implementation

        public Guid Oid { get; set; }

        #endregion
    }
}
