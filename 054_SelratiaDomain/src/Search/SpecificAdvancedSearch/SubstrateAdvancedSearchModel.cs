/*
 * Carries the criteria for an advanced substrate search as plain mutable properties. These are id
 * and name text, a selected status with its choices, custom-property items, creation and
 * modification date ranges, and nullable CIELAB coordinates with three colour-difference values.
 * It has no folder, partner or brand selections.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Search.SpecificAdvancedSearch
{

    public class SubstrateAdvancedSearchModel
    {
        public SubstrateAdvancedSearchModel()
        {
            // CustomProperties starts as an empty list instead of null.
            CustomProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();
        }

        public string? SubstrateId { get; set; }

        public string? SubstrateName { get; set; }

        public Guid? SelectedStatusOid { get; set; }

        public List<SpecificAdvancedSearchItem>? AllStatusValues { get; set; }

        public List<SpecificAdvancedSearchCustomPropertySearchItem>? CustomProperties { get; set; }

        public DateTime? ModificationDateStart { get; set; }

        public DateTime? ModificationDateEnd { get; set; }

        public DateTime? CreationDateStart { get; set; }

        public DateTime? CreationDateEnd { get; set; }

        public double? CieL { get; set; }

        public double? CieA { get; set; }

        public double? CieB { get; set; }

        public double? DeltaE { get; set; }

        public double? DeltaE00 { get; set; }

        public double? DeltaECmc { get; set; }
    }
}
