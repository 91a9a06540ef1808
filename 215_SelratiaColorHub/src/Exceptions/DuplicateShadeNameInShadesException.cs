/*
 * Bad-request exception that keeps the color id and duplicated shade name as read-only properties,
 * next to its message.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class DuplicateShadeNameInShadesException : BadRequestException
{
	public Guid ColorId { get; }
	public string ShadeName { get; }

	public DuplicateShadeNameInShadesException(Guid colorId, string shadeName, string message)
		: base(message)
	{
		ColorId = colorId;
		ShadeName = shadeName;
	}
}
