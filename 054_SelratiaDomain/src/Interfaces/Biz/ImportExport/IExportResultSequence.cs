/*
 * One result sequence of a recipe: metadata, relative thickness and three samples, namely target,
 * physical and predicted.
 */
using System;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportResultSequence
{
    int Sequence { get; }
    string Name { get; }
    string Memo { get; }
    string Id { get; }
    DateTime? CreationDate { get; }
    double RelativeThickness { get; }
    IExportSample Target { get; }
    IExportSample Physical { get; }
    IExportSample Predicted { get; }
}
