/*
 * Bad-request exception that keeps the collection id, color id and duplicated shade name as
 * read-only properties. The constructor sets them once, next to the message.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class CollectionHasDuplicateShadeNamesException : BadRequestException
{
	public Guid CollectionId { get; }
	public Guid ColorId {get; }
	public string ShadeName {get; }
	
	public CollectionHasDuplicateShadeNamesException(Guid collectionId, Guid colorId, string shadeName, string message) : base(message)
	{
		CollectionId = collectionId;
		ColorId = colorId;
		ShadeName = shadeName;
	}
}
