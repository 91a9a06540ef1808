/*
 * Immutable record pairing an integer Id and a condition Guid with a label.
 */
using System;

namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Models;
public record DisplayConditionModel(int Id, Guid ConditionOid, string DisplayName);
