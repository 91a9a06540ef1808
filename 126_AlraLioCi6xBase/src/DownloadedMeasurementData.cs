/*
 * Pairs a spectrum array with its creation time; the array reference is stored as passed, without
 * copying.
 */
using System;

namespace AlraLioCi6xBase
{
    public class DownloadedMeasurementData
    {
        public double[] Spectrum { get; }
        public DateTime CreationDateTime { get; }

        public DownloadedMeasurementData(DateTime creationDateTime, double[] spectrum)
        {
            Spectrum = spectrum;
            CreationDateTime = creationDateTime;
        }
    }
}
