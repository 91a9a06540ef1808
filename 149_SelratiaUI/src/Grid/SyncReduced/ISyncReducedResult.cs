/*
 * A flat set of result fields for grid rows, including sequence, result code, dates and custom
 * properties; ColorantSetName is read-only.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;

namespace Selratia.Ui.Grid.SyncReduced
{
    public interface ISyncReducedResult
    {
        string ColorPreview { get; set; }
        int Sequence { get; set; }
        string Name { get; set; }
        string ResultCode { get; set; }
        DateTime CreationDate { get; set; }

        DateTime? ModificationDate { get; set; }

        /// <summary>
        /// Kept as a nullable int, while RecipeTypeSafe exposes a typed RecipeType value without a
        /// setter.
        /// </summary>
        int? RecipeType { get; set; }

        Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly { get; }

        Guid Oid { get; set; }
        string ColorantSetName { get; }
        RecipeType RecipeTypeSafe { get; }
    }
}
