/*
 * Not-found exception whose message names the color id and the spectrum index that has no entry.
 */
using System;

namespace Selratia.ColorHub.Exceptions;

public class DefaultSpectrumNotFoundException : NotFoundException
{
	public DefaultSpectrumNotFoundException(Guid colorOid, int spectrumIndex)
		: base($"Color with id {colorOid} did not have a spectrum defined at index {spectrumIndex}")
	{
	}
}
