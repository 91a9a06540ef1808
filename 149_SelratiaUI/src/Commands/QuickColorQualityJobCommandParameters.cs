/*
 * Carries the inputs for a quick color quality job: the preview elements, main view model and
 * folder type handled by the base class, plus the ColorQuality used as template.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class QuickColorQualityJobCommandParameters : OpenPreviewElementsCommandParameters
{
    public QuickColorQualityJobCommandParameters
    (
        IReadOnlyCollection<IPreviewElement> elements,
        IModalStackProviderAndMainViewModel mainViewModel,
        FolderType optionalFolderType,
        ColorQuality template
        ) : base(elements, mainViewModel, optionalFolderType)
    {
        Template = template;
    }

    public ColorQuality Template { get; }
}
