using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.ColorHub.Exceptions;

/// <summary>
/// The message says Shades although the Ids are color Ids.
/// </summary>
public class ColorsNotFoundException : NotFoundException
{
	/// <summary>
	/// Called when the requested color(s) are not found in the Color Hub database. 
	/// </summary>
	public ColorsNotFoundException(IEnumerable<Guid> colorIds) : base(
		"Shades for the following IDs were not found: " +
		string.Join(',',
			colorIds.Select(s =>
				s.ToString()))) //Note the word "Shades" here...that is what a Color would be referred to as in the respective service and its efforts to automatically map to Shades
	{
	}
}
