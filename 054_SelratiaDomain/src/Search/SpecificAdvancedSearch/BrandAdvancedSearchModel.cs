/*
 * Carries the criteria for an advanced brand search as plain mutable properties. These are text
 * fields for brand and standard, a selected status with its list of choices, and selected folder,
 * partner, brand item and sub-brand OIDs, each paired with a SearchDuringTypingDelegate. They also
 * include custom-property items, date ranges and colour values. SearchBrands defaults to true and
 * SearchSubBrands to false.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Search.SpecificAdvancedSearch
{

    public class BrandAdvancedSearchModel
    {
        public BrandAdvancedSearchModel()
        {
            // The constructor starts CustomProperties as an empty list, though the nullable setter
            // still lets it be replaced by null.
            CustomProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();
        }

        public bool SearchBrands { get; set; } = true;

        public bool SearchSubBrands { get; set; }

        public string? BrandId { get; set; }

        public string? BrandName { get; set; }

        public string? StandardId { get; set; }

        public string? StandardName { get; set; }

        public Guid? SelectedStatusOid { get; set; }

        public List<SpecificAdvancedSearchItem>? AllStatusValues { get; set; }

        public Guid? SelectedFolderOid { get; set; }

        public SearchDuringTypingDelegate? FolderValuesSearchDelegate { get; set; }

        public Guid? SelectedPartnerOid { get; set; }

        public SearchDuringTypingDelegate? PartnerValuesSearchDelegate { get; set; }

        public Guid? SelectedBrandItemOid { get; set; }

        public SearchDuringTypingDelegate? BrandItemValuesSearchDelegate { get; set; }

        public Guid? SelectedSubBrandOid { get; set; }

        public SearchDuringTypingDelegate? SubBrandValuesSearchDelegate { get; set; }

        public List<SpecificAdvancedSearchCustomPropertySearchItem>? CustomProperties { get; set; }

        public DateTime? ModificationDateStart { get; set; }

        public DateTime? ModificationDateEnd { get; set; }

        public DateTime? CreationDateStart { get; set; }

        public DateTime? CreationDateEnd { get; set; }

        /// <summary>
        /// CieL, CieA and CieB hold nullable CIELAB coordinates. They are followed by three
        /// nullable colour-difference values, one per named formula.
        /// </summary>
        public double? CieL { get; set; }

        public double? CieA { get; set; }

        public double? CieB { get; set; }

        public double? DeltaE { get; set; }

        public double? DeltaE00 { get; set; }

        public double? DeltaECmc { get; set; }
    }
}
