/*
 * Not-found exception for brands. It takes either a custom message or a brand Guid, which it puts
 * into a fixed message.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class BrandNotFoundException : NotFoundException
{
	public BrandNotFoundException(string message)
		: base(message)
	{
	}

	public BrandNotFoundException(Guid brandId) : base($"Brand with id {brandId} not found in the database.")
	{
	}
}
