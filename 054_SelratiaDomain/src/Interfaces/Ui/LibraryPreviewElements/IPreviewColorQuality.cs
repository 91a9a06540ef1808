/*
 * Extends the library preview with settable color-quality job fields. ModificationDate and
 * PassedIndex are nullable, so readers must handle missing values; CreationDate is not nullable.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewColorQuality : IPreviewLibraryElement
{
    bool IsTemplate { get; set; }
    string BusinessId { get; set; }
    DateTime CreationDate { get; set; }
    DateTime? ModificationDate { get; set; }
    JobTypeEnum JobTypeEnum { get; set; }
    JobStatusTypeEnum CurrentStatusType { get; set; }
    string ColibriUser { get; set; }
    int LastSequenceNumber { get; set; }
    int? PassedIndex { get; set; }
    string PassedColor { get; set; }
}
