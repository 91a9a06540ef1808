/*
 * Not-found exception for collections. ShadeFacade.PushShades throws it with the requested id when
 * the collection lookup returns null.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class CollectionDoesNotExistException : NotFoundException
{
	public CollectionDoesNotExistException(string message) : base(message)
	{
	}

	public CollectionDoesNotExistException(Guid collectionId) : base($"Collection with id {collectionId} does not exist in the database.")
	{
	}
}
