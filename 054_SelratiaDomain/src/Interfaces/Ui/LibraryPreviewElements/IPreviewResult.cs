/*
 * Result preview with result type and colorant set exposed as methods, an optional standard sample
 * oid, and custom properties as a read-only string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewResult : IPreviewLibraryElement
{
    RESULT_TYPE GetResultType();
    Guid? StandardSampleOid { get; }
    Guid GetColorantSetOid();
    IReadOnlyDictionary<string, CustomPropertyReadOnlyModel> GetPropertiesAsReadOnly();
}
