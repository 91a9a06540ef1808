/*
 * Exposes the recipe correction history as a read-only list. It also brings property-change
 * notification, disposal, and the prediction-changed and sequence-changed events of its base
 * interfaces.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Tuples;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Domain.Interfaces.Ui;

public interface IHasRecipeCorrectionHistory
  : INotifyPropertyChanged,
    IDisposable,
    IHasRecipePredictionChangedEvent,
    IHasSelectedJobSequenceChangedEvent
{
  IReadOnlyList<RecipeCorrectionHistoryTuple> RecipeCorrectionHistory { get; }
}
