/*
 * Contracts for data sources that feed CIELab color coordinate charts. The base interface returns
 * samples, standard coordinates and illuminants for a chosen delta type and condition; the 2D
 * variant adds a/b limit hulls and separate L limits, while the 3D variant adds limit hulls as
 * plain double arrays. Each has a twin taking a ProcessColorIndex first, so the same data can be
 * asked for per process color. The extended variants also bundle limit templates, condition lists,
 * template and visibility flags, chart type restriction and IDisposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasColorCoordinateData : INotifyPropertyChanged, IHasSelectedJobSequenceChangedEvent
    {
        /// <summary>
        /// Chart samples for the given delta type and condition, returned as an observable
        /// collection.
        /// </summary>
        ImprovedObservableCollection<IChartSample> ColorCoordinates(CieLabChartDeltaType cieLabChartDeltaType,
            Guid conditionOid);

        /// <summary>
        /// Standard coordinates keyed by a string, each value an array of doubles.
        /// </summary>
        Dictionary<string, double[]> StandardCoordinates(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
        ImprovedObservableCollection<StdIlluminant> AllStdIlluminants(CieLabChartDeltaType cieLabChartDeltaType,
            Guid conditionOid);
        /// <summary>
        /// Returns one illuminant name as a string, unlike AllStdIlluminants which returns the
        /// whole collection.
        /// </summary>
        string FirstIlluminant(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
    }

    /// <summary>
    /// 2D variant: its limit data comes split into a/b hulls and L values.
    /// </summary>
    public interface IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOid : IHasColorCoordinateData,
        INotifyPropertyChanged,
        IHasSelectedJobSequenceChangedEvent, IHasLimitTemplate, IHasLimitSelectionEnabledParameter, ICanRestrictCieLabChartTypes,
        IHasConditionNameAndOidListAndDefaultConditionOid, IHasIsTemplate, IHasJobVisibilitySettings, IDisposable
    {
        /// <summary>
        /// Each list entry is an array of double arrays rather than a flat array.
        /// </summary>
        List<double[][]> LimitHullsAb(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
        List<double[]> LimitL(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
    }

    /// <summary>
    /// 3D variant: limits come as one list of double arrays instead of a/b and L parts.
    /// </summary>
    public interface IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOid : IHasColorCoordinateData,
        INotifyPropertyChanged,
        IHasSelectedJobSequenceChangedEvent, IHasLimitTemplate, IHasLimitSelectionEnabledParameter, ICanRestrictCieLabChartTypes,
        IHasConditionNameAndOidListAndDefaultConditionOid, IHasIsTemplate, IHasJobVisibilitySettings, IDisposable
    {
        List<double[]> LimitHulls(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
    }

    /// <summary>
    /// Same members as IHasColorCoordinateData, each with a leading ProcessColorIndex argument.
    /// </summary>
    public interface IHasColorCoordinateDataForAProcessColorIndex : INotifyPropertyChanged,
        IHasSelectedJobSequenceChangedEvent
    {
        ImprovedObservableCollection<IChartSample> ColorCoordinates(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType,
            Guid conditionOid);

        Dictionary<string, double[]> StandardCoordinates(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
        ImprovedObservableCollection<StdIlluminant> AllStdIlluminants(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType,
            Guid conditionOid);
        string FirstIlluminant(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
    }

    /// <summary>
    /// Per-process-color twin of the 2D interface; chart type restriction also takes the process
    /// color index.
    /// </summary>
    public interface IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex : IHasColorCoordinateDataForAProcessColorIndex,
        INotifyPropertyChanged,
        IHasSelectedJobSequenceChangedEvent, IHasLimitTemplate, IHasLimitSelectionEnabledParameter, ICanRestrictCieLabChartTypesForAProcessColorIndex,
        IHasConditionNameAndOidListAndDefaultConditionOid, IHasIsTemplate, IHasJobVisibilitySettings, IDisposable
    {
        List<double[][]> LimitHullsAb(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
        List<double[]> LimitL(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
    }

    /// <summary>
    /// Per-process-color twin of the 3D interface, with the same inherited contracts as its 2D
    /// sibling.
    /// </summary>
    public interface IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex : IHasColorCoordinateDataForAProcessColorIndex,
        INotifyPropertyChanged,
        IHasSelectedJobSequenceChangedEvent, IHasLimitTemplate, IHasLimitSelectionEnabledParameter, ICanRestrictCieLabChartTypesForAProcessColorIndex,
        IHasConditionNameAndOidListAndDefaultConditionOid, IHasIsTemplate, IHasJobVisibilitySettings, IDisposable
    {
        List<double[]> LimitHulls(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid);
    }
}
