/*
 * Saving and selection helpers for color quality jobs, driven from a view model. The three save
 * variants share one parameter list and return Task<bool>. The before-save callback is a
 * Func<Task>, and the after-save callback receives a Guid. Name lookups, job measurement selection
 * and an auto-save flag make up the rest of the service.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Ui.Interfaces
{
    public interface IColorQualityUiService
    {
        /// <summary>
        /// Takes the folder as a Guid, while the name lookup below takes folderOid as a string.
        /// </summary>
        Task SetSaveDestinationFolderAsync(ColorQuality colorQuality, Guid saveDestinationFolder, CancellationToken cancellationToken);

        Task<bool> SaveColorQualityWithCheckAsync(ColibriViewModel thisViewModel,
                                                  ColorQuality colorQuality,
                                                  FolderType folderType,
                                                  Func<Task> actionBeforeSave,
                                                  Func<Guid, Task> actionAfterSave,
                                                  CancellationToken ct);
        

        Task<bool> SaveAsNewColorQualityAsync(ColibriViewModel thisViewModel,
                                              ColorQuality colorQuality,
                                              FolderType folderType,
                                              Func<Task> actionBeforeSave,
                                              Func<Guid, Task> actionAfterSave,
                                              CancellationToken ct);

        /// <summary>
        /// Has the same shape as the two saves above.
        /// </summary>
        Task<bool> TryToSaveAsNewUsingPathAndNameSchemasIfPossible(ColibriViewModel thisViewModel,
                                                                   ColorQuality colorQuality,
                                                                   FolderType folderType,
                                                                   Func<Task> actionBeforeSave,
                                                                   Func<Guid, Task> actionAfterSave,
                                                                   CancellationToken ct);

        /// <summary>
        /// Its signature matches the delegate declared below, so this method can be passed wherever
        /// that delegate type is expected.
        /// </summary>
        Task<bool> DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate(string name, string folderOid, CancellationToken ct);
        /// <summary>
        /// A void method, so nothing comes back from the call itself; the callback receives
        /// ElementSelectedEventArgs, and ct defaults to default(CancellationToken), which is never
        /// cancelled.
        /// </summary>
        void SelectJobMeasurementFromColorQuality(ColibriViewModel colibriViewModel, IReadOnlyCollection<IPreviewElement> selectedColorQualities, Func<ElementSelectedEventArgs, Task> actionAfterSelection, CancellationToken ct = default(CancellationToken));
        bool IsAutoSaveEnabled();
    }

    /// <summary>
    /// A standalone delegate with the same signature as the interface method above.
    /// </summary>
    public delegate Task<bool> DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate(string name, string folderOid, CancellationToken ct);
}
