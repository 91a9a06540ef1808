/*
 * Exception for rejected requests. It passes a message, and optionally an inner exception, to
 * DomainException.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class BadRequestException : DomainException
{
	public BadRequestException(string message)
		: base(message)
	{
	}

	public BadRequestException(string message, Exception e)
		: base(message, e)
	{
	}
}
