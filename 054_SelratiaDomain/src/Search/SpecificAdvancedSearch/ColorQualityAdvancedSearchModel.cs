/*
 * Carries the criteria for an advanced colour-quality search as plain mutable properties. These
 * are id and name text, standard id and name, a selected status with its choices, and selected
 * partner, substrate and brand OIDs, each paired with a SearchDuringTypingDelegate. They also
 * include custom-property items and creation and modification date ranges. Unlike the brand,
 * standard and substrate models, it has no colour coordinates.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Search.SpecificAdvancedSearch
{
    public class ColorQualityAdvancedSearchModel
    {
        public ColorQualityAdvancedSearchModel()
        {
            // CustomProperties begins as an empty list rather than null.
            CustomProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();
        }

        public string? ColorQualityId { get; set; }

        public string? ColorQualityName { get; set; }

        public string? StandardId { get; set; }

        public string? StandardName { get; set; }

        public Guid? SelectedStatusOid { get; set; }

        public List<SpecificAdvancedSearchItem>? AllStatusValues { get; set; }

        public Guid? SelectedPartnerOid { get; set; }

        public SearchDuringTypingDelegate? PartnerValuesSearchDelegate { get; set; }

        public Guid? SelectedSubstrateOid { get; set; }

        public SearchDuringTypingDelegate? SubstrateValuesSearchDelegate { get; set; }

        public Guid? SelectedBrandOid { get; set; }

        public SearchDuringTypingDelegate? BrandValuesSearchDelegate { get; set; }

        public List<SpecificAdvancedSearchCustomPropertySearchItem>? CustomProperties { get; set; }

        public DateTime? ModificationDateStart { get; set; }

        public DateTime? ModificationDateEnd { get; set; }

        public DateTime? CreationDateStart { get; set; }

        public DateTime? CreationDateEnd { get; set; }
    }
}
