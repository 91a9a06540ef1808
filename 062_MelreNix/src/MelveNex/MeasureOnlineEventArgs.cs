/*
 * Event data for an online measurement: a status, an optional error text, images, and a
 * MeasureValue holding a count, two spectrum arrays and scale values.
 */
using System;
using System.Collections.Generic;

namespace MelreNix.MelveNex
{
    public class MeasureOnlineEventArgs : EventArgs
    {
        public MeasureValue Data { get; set; }
        public OnlineStatus OnlineStatus { get; set; }
        public string? ErrorMessage { get; set; } = null;

        public List<ImageValue> ImageValues { get; set; }
    }

    public class MeasureValue
    {
        public int CountMeasure { get; set; }
        public Spectrum[] Spectrum { get; set; }
        public Spectrum[] SpectrumG630 { get; set; }

        public IList<ScaleValue> ScaleValues { get; set; }
    }
}
