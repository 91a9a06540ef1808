/*
 * Three storage backends for file containers: Azure blob, file, database.
 */
namespace Selratia.Domain.CustomProperty
{
    public enum FileContainerTypeEnum
    {
        AzureBlobStorage, FileStorage, DatabaseStorage
    }
}
