/*
 * Thrown when the selected cans are not valid. Without arguments the message comes from the
 * localized literals; otherwise the caller supplies it, optionally with an inner exception.
 */
using System;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.ImportExport;

public class SelectedCansNotValidException : Exception
{
	public SelectedCansNotValidException()
		: base(LiteralsResx.SelectedCansNotValid)
	{
	}

	public SelectedCansNotValidException(string message)
		: base(message)
	{
	}

	public SelectedCansNotValidException(string message, Exception inner)
		: base(message, inner)
	{
	}
}
