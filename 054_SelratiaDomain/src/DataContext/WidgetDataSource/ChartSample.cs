/*
 * Holds one chart sample: a Guid, a name, an index, a classification and named arrays of
 * coordinates. All values are set once in the constructor, and the properties have getters only.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Interfaces.Ui.Widgets;

namespace Selratia.Domain.DataContext.WidgetDataSource
{
    public class ChartSample : NotifyingObject, IChartSample
    {
        public ChartSample(
            Guid oid,
            string name,
            int passedIndex,
            Dictionary<string, Double[]> coordinates,
            ChartSampleClassification classification)
        {
            Oid = oid;
            Name = name;
            PassedIndex = passedIndex;
            // The caller's dictionary is stored by reference, so changes the caller makes to it
            // later show through Coordinates.
            Coordinates = coordinates;
            Classification = classification;
        }

        public Guid Oid { get; }

        public string Name { get; }

        public int PassedIndex { get; }

        public ChartSampleClassification Classification { get; }

        public Dictionary<string, Double[]> Coordinates { get; }
    }
}
