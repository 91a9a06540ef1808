/*
 * A flat set of sample fields for grid rows: display strings, nullable numbers, dates, ids and
 * lifecycle status, with custom properties in a string-keyed dictionary of
 * CustomPropertyReadOnlyModel.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using System.Collections.Generic;

namespace Selratia.Ui.Grid.SyncReduced
{
    public interface ISyncReducedAbstractSample
    {
        string ColorPreview { set; get; }
        string Name { get; set; }

        double? L { get; set; }

        double? a { get; set; }

        double? b { get; set; }

        double? C { get; set; }

        double? h { get; set; }

        double? Contrast { get; set; }

        /// <summary>
        /// CreationDate always has a value; ModificationDate may be null.
        /// </summary>
        System.DateTime CreationDate { get; set; }

        System.DateTime? ModificationDate { get; set; }

        /// <summary>
        /// Only this member, the custom property dictionary and SampleLifeCycleStatus have no
        /// setter.
        /// </summary>
        SampleType SampleTypeTypeSafe { get; }
        Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly { get; }
        string MyId { get; set; }
        double? Memo { get; set; }
        System.Guid Oid { get; set; }
        SampleLifeCycleStatus SampleLifeCycleStatus { get; }
    }

}
