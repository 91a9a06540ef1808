/*
 * Base exception extended by BadRequestException. It wraps Exception's message and inner-exception
 * constructors.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class DomainException : Exception
{
	public DomainException(string message)
		: base(message)
	{
	}

	public DomainException(string message, Exception e)
		: base(message, e)
	{
	}
}
