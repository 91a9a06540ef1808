/*
 * Carries the criteria for an advanced standard search as plain mutable properties. These are id
 * and name text, a selected status with its choices, and selected folder, partner, substrate,
 * brand, brand item and sub-brand OIDs, each paired with a SearchDuringTypingDelegate. They also
 * include IncludeMaster, IncludeDependent and GroupStandards flags, custom-property items, date
 * ranges and colour values.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Search.SpecificAdvancedSearch
{

    public class StandardAdvancedSearchModel
    {
        public StandardAdvancedSearchModel()
        {
            // CustomProperties starts empty instead of null, but its nullable setter can still
            // clear it.
            CustomProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();
        }

        public string? StandardId { get; set; }

        public string? StandardName { get; set; }

        public Guid? SelectedStatusOid { get; set; }

        public List<SpecificAdvancedSearchItem>? AllStatusValues { get; set; }

        public Guid? SelectedFolderOid { get; set; }

        public SearchDuringTypingDelegate? FolderValuesSearchDelegate { get; set; }

        public Guid? SelectedPartnerOid { get; set; }

        public SearchDuringTypingDelegate? PartnerValuesSearchDelegate { get; set; }

        public Guid? SelectedSubstrateOid { get; set; }

        public SearchDuringTypingDelegate? SubstrateValuesSearchDelegate { get; set; }

        public Guid? SelectedBrandOid { get; set; }

        public SearchDuringTypingDelegate? BrandValuesSearchDelegate { get; set; }

        public Guid? SelectedBrandItemOid { get; set; }

        public SearchDuringTypingDelegate? BrandItemValuesSearchDelegate { get; set; }

        public Guid? SelectedSubBrandOid { get; set; }

        public SearchDuringTypingDelegate? SubBrandValuesSearchDelegate { get; set; }

        /// <summary>
        /// IncludeMaster, IncludeDependent and GroupStandards all default to false, so each is off
        /// unless set.
        /// </summary>
        public bool IncludeMaster { get; set; }

        public bool IncludeDependent { get; set; }

        public bool GroupStandards { get; set; }

        public List<SpecificAdvancedSearchCustomPropertySearchItem>? CustomProperties { get; set; }

        public DateTime? ModificationDateStart { get; set; }

        public DateTime? ModificationDateEnd { get; set; }

        public DateTime? CreationDateStart { get; set; }

        public DateTime? CreationDateEnd { get; set; }

        /// <summary>
        /// Nullable CIELAB coordinates followed by three nullable colour-difference values,
        /// matching the brand and substrate models.
        /// </summary>
        public double? CieL { get; set; }

        public double? CieA { get; set; }

        public double? CieB { get; set; }

        public double? DeltaE { get; set; }

        public double? DeltaE00 { get; set; }

        public double? DeltaECmc { get; set; }
    }
}
