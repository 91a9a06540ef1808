using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.ColorHub.Exceptions;

/// <summary>
/// Lists every missing Id, comma separated, in a single message.
/// </summary>
public class CollectionsNotFoundException : NotFoundException
{
	/// <summary>
	/// Called when the requested collection(s) are not found in the Color Hub database. 
	/// </summary>
	public CollectionsNotFoundException(IEnumerable<Guid> collectionIds) : base(
		"Collection(s) for the following IDs were not found: " +
		string.Join(',', collectionIds.Select(s => s.ToString())))
	{
	}
}
