/*
 * Declares a custom property type's name, label text and string form, plus four permissions for
 * public and private reading and writing.
 */
using Selratia.Permissions;

namespace Selratia.Domain.Interfaces.Services;

public interface ICustomPropertiesType
{
    string Name { get; }
    string LabelText { get; }
    string ToString();
    Permission PublicReadPermission { get; }
    Permission PublicWritePermission { get; }
    Permission PrivateReadPermission { get; }
    Permission PrivateWritePermission { get; }
}
