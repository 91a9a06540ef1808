namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Provides methods to check permissions for custom property types.
/// </summary>
public interface IPermissionService
{
    /// <summary>
    /// Determines whether the current actor, has the <see cref="Permissions.Permission.WeakCustomPropertyTypePermission"/> permission.
    /// </summary>
    /// <param name="customPropertiesType">custom property type.</param>
    /// <returns>true, if the current user has the respective permission.</returns>
    bool HasCustomPropertyTypePermission(ICustomPropertiesType customPropertiesType);

    /// <summary>
    /// Determines whether the current actor, has the <see cref="Permissions.Permission.WeakCustomPropertyTypePublicReadPermission"/> permission.
    /// </summary>
    /// <param name="customPropertiesType">custom property type.</param>
    /// <returns>true, if the current user has the respective permission.</returns> 
    bool HasCustomPropertyTypePublicReadPermission(ICustomPropertiesType customPropertiesType);

    /// <summary>
    /// Determines whether the current actor, has the <see cref="Permissions.Permission.WeakCustomPropertyTypePrivateReadPermission"/> permission.
    /// </summary>
    /// <param name="customPropertiesType">custom property type.</param>
    /// <returns>true, if the current user has the respective permission.</returns>
    bool HasCustomPropertyTypePrivateReadPermission(ICustomPropertiesType customPropertiesType);

    /// <summary>
    /// Determines whether the current actor, has the <see cref="Permissions.Permission.WeakCustomPropertyTypePublicWritePermission"/> permission.
    /// </summary>
    /// <param name="customPropertiesType">custom property type.</param>
    /// <returns>true, if the current user has the respective permission.</returns>
    bool HasCustomPropertyTypePublicWritePermission(ICustomPropertiesType customPropertiesType);

    /// <summary>
    /// Determines whether the current actor, has the <see cref="Permissions.Permission.WeakCustomPropertyTypePrivateWritePermission"/> permission.
    /// </summary>
    /// <param name="customPropertiesType">custom property type.</param>
    /// <returns>true, if the current user has the respective permission.</returns>
    bool HasCustomPropertyTypePrivateWritePermission(ICustomPropertiesType customPropertiesType);
}
