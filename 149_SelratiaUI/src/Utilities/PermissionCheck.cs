/*
 * Decides whether the current user may start the job type of a color quality. A null color quality
 * gives false. Otherwise the job type comes from its enum through JobType.FromEnumOrDefault, and
 * the result is true when the type is industrial, CMYK or single/multi color and the user's
 * principal holds that category's permission.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.Ui.Utilities;

public class PermissionCheck(IObjectFactory objectFactory)
{
    public bool JobTypeCanBeStarted(IPreviewColorQuality? colorQuality)
    {
        if (colorQuality == null)
        {
            return false;
        }

        var userState = objectFactory.Create<IUserState>();
        var jobType = JobType.FromEnumOrDefault(colorQuality.JobTypeEnum);
        return (jobType.IsIndustrial() && userState.Principal.HasColibriPermission(Permission.ColorQualityIndustrialJobAllowed))
               || (jobType.IsCmyk() && userState.Principal.HasColibriPermission(Permission.ColorQualityCmykJobAllowed))
               || (jobType.IsSingleMultiColor() && userState.Principal.HasColibriPermission(Permission.ColorQualitySingleMultiJobAllowed));
    }
}
