/*
 * Pairs each FileContainerTypeEnum value with a label for the UI. The fixed set of instances is
 * exposed as static readonly fields, and the private constructor means no other instances can be
 * made outside the class. The label comes from a delegate that is called on every read of Label,
 * so each read asks LiteralsResx again instead of reusing text captured once at type
 * initialisation.
 */
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Domain.CustomProperty
{
    public class FileContainerType
    {
        private readonly FileContainerTypeEnum fileContainerTypeEnum;
        /// <summary>
        /// Stored as a delegate rather than a string so the label text is fetched lazily, at the
        /// time it is read.
        /// </summary>
        private readonly Func<string> literalDelegate;

        private FileContainerType(FileContainerTypeEnum fileContainerTypeEnum, Func<string> literalDelegate)
        {
            this.fileContainerTypeEnum = fileContainerTypeEnum;
            this.literalDelegate = literalDelegate;
        }

        /// <summary>
        /// The enum value.
        /// </summary>
        public FileContainerTypeEnum FileContainerTypeEnum => fileContainerTypeEnum;

        /// <summary>
        /// Translated label for UI.
        /// </summary>
        public string Label => literalDelegate();

        /// <summary>
        /// Azure Blob Storage
        /// </summary>
        public static readonly FileContainerType AzureBlobStorage = new FileContainerType(
            FileContainerTypeEnum.AzureBlobStorage,
            delegate() { return LiteralsResx.AzureBlobStorage; });

        /// <summary>
        /// File Storage
        /// </summary>
        public static readonly FileContainerType FileStorage = new FileContainerType(
            FileContainerTypeEnum.FileStorage,
            delegate() { return LiteralsResx.FileStorage; });

    }
}
