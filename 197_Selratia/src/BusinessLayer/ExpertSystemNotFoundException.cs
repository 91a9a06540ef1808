/*
 * Exception type that only passes a caller-supplied message to Exception.
 */
using System;

namespace Selratia.BusinessLayer;

public class ExpertSystemNotFoundException : Exception
{
	public ExpertSystemNotFoundException(string message) : base(message)
	{
	}
}
