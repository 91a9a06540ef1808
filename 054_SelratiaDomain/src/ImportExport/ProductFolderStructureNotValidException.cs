/*
 * Thrown when a product folder structure is not valid. The parameterless constructor takes its
 * message from the localized literal resources, while the other constructors take a caller message
 * and, optionally, an inner exception.
 */
using System;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.ImportExport;

public class ProductFolderStructureNotValidException : Exception
{
	public ProductFolderStructureNotValidException()
		: base(LiteralsResx.ProductFolderStructureNotValid)
	{
	}

	public ProductFolderStructureNotValidException(string message)
		: base(message)
	{
	}

	public ProductFolderStructureNotValidException(string message, Exception inner)
		: base(message, inner)
	{
	}
}
