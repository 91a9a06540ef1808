/*
 * Internal driver contract: everything in ISpectroDriverV2 plus a method that returns an array of
 * strings.
 */
using Selratia.Spectrometer.Legacy.Abstractions;

namespace MelreNix.Interfaces;

internal interface IMelreNix : ISpectroDriverV2
{
    string[] SearchInstruments();
}
