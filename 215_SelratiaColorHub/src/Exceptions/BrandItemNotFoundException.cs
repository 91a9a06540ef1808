/*
 * Not-found exception for brand items. The Guid constructor puts the missing id into a fixed
 * message, and the string constructor takes any text.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class BrandItemNotFoundException : NotFoundException
{
	public BrandItemNotFoundException(string message)
		: base(message)
	{
	}

	public BrandItemNotFoundException(Guid brandItemId) : base($"BrandItem with Id {brandItemId} not found in the database.")
	{
	}
}
