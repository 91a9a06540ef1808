/*
 * Pairs a job type value with the name used to display it.
 */
using Selratia.Domain.Constants;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

public class JobTypeSimpleDescriptor
{
    public JobTypeEnum TypeEnum;
    public string DisplayName;
}
