/*
 * Defines the license handler for the EvmeriaControl web API by supplying a fixed list of eleven
 * permissions to the Colibri license handler it derives from. The logger and the license manager
 * are passed straight to that base class.
 */
namespace Selratia.DORRORO.Selratia.Services.WebApi
{
    using System.Collections.Generic;
    using global::Selratia.Domain.Interfaces.Services;
    using global::Selratia.Services.Legacy.WebApi;
    using global::Selratia.Licensing.Abstractions;
    using global::Selratia.Permissions;

    public class EvmeriaControlRequireSelratiaLicenseHandler : RequireColibriLicenseHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EvmeriaControlRequireSelratiaLicenseHandler"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public EvmeriaControlRequireSelratiaLicenseHandler(
            IColibriLoggerSingleton logger,
            ILicenseManager licenseManager)
            : base(logger, licenseManager)
        {
        }

        /// <summary>
        /// Being internal and static, this one array is shared by every handler instance and can be
        /// read elsewhere in the assembly.
        /// </summary>
        internal static readonly Permission[] Permissions =
        {
            Permission.B01Permission,
            Permission.CorrectRecipeAllowed,
            Permission.RecipeOpenDevelopmentAllowed,
            Permission.RecipeR,
            Permission.RecipeW,
            Permission.RecipePrivatePropertiesR,
            Permission.RecipePrivatePropertiesW,
            Permission.RecipePublicPropertiesR,
            Permission.RecipePublicPropertiesW,
            Permission.FolderCreateAllowed,
            Permission.BatchCorrectionAbsolute,
        };

        /// <summary>
        /// Returns the array itself as an IList, so callers see the same eleven entries in the
        /// order listed above.
        /// </summary>
        protected override IList<Permission> RequiredPermissions
        {
            get { return Permissions; }
        }
    }
}
