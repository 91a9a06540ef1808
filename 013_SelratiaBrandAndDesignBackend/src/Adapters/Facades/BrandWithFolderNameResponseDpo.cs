/*
 * Brand response that adds a folder name string to the basic brand fields, which are forwarded
 * unchanged to BrandResponseDpo.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandWithFolderNameResponseDpo(
    Guid oid,
    string id,
    string name,
    string description,
    string status,
    Guid? folderOid,
    DateTime createdAt,
    DateTime modifiedAt,
    IReadOnlyCollection<ICustomPropertyResponseDto> properties,
    string folderName) : BrandResponseDpo(oid, id, name, description, status, folderOid, createdAt, modifiedAt, properties),
        IBrandWithFolderNameResponseDto
{
    public string FolderName { get; } = folderName;
}
