/*
 * Deletes folders together with the entities they contain, checking the batch first and then
 * working in stages. The list overload of DeleteAsync looks up the folder wrappers for the given
 * folders and collects two OID sets: every folder in those wrappers and every content entity. The
 * content is deleted first through DeleteContentOfFoldersAsync, or last for report templates. In
 * between, the folders are reloaded under the current user's groups, kept only when
 * IsDeleteAllowed passes, saved in a Deleted state, and their custom properties are removed. Each
 * stage that fails makes the method return false and skips the stages after it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class FolderRepositoryDeleteExtension
{
	public static async Task<bool> DeleteAsync(this IFolderRepository folderRepository, IObjectFactory objectFactory,
		IList<Folder?> folders, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		IColibriLogger logger = objectFactory.CreateLogger(typeof(FolderRepositoryDeleteExtension));
		var propertyRepository = objectFactory.Create<IPropertyRepository>();
		IFolderWrapperRepository folderWrapperRepository = objectFactory.Create<IFolderWrapperRepository>();
		var parallelOptions = new ParallelOptions
		{
			MaxDegreeOfParallelism = objectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism(),
		};

		// A null list throws, but null entries inside the list are tolerated and skipped by every
		// later query.
		if (folders == null)
		{
			throw new ArgumentNullException(nameof(folders));
		}

		// A list holding only nulls, such as [null, null], ends here with true and touches no
		// repository.
		if (folders.Count(i => i != null) == 0)
		{
			logger.Debug("No folders => nothing to delete.");
			return true;
		}

		// The first non-null entry decides the folder type for the whole batch, and every other folder must
		// match it.
		FolderType folderType = folders.First(i => i != null)!.FolderTypeClass;
		// The check compares each folder's FolderType with the Enum of the first folder's
		// FolderTypeClass, so one folder of another type rejects the whole batch before anything
		// is deleted.
		if (folders.Count(i => i != null && i.FolderType != folderType.Enum) != 0)
		{
			throw new InvalidOperationException("Mixed FolderType!");
		}

		// The wrappers are looked up with the content type of the batch's folder type, and they
		// supply both the folder hierarchy and the content to delete.
		IList<FolderWrapper> folderWrappers = await folderWrapperRepository
			.GetByFoldersAsync(folderType.ContentType, folders.Where(i => i != null).Select(i => i!.Oid), cancellationToken)
			.ConfigureAwait(false);

		// The HashSet holds the OIDs from every wrapper's AllFolders, so a folder reached through
		// more than one wrapper is counted and deleted once.
		var oidsOfAllFoldersToBeDeleted =
			new HashSet<Guid>(folderWrappers.SelectMany(i => i.AllFolders).Select(i => i.Oid));
		var oidsOfAllEntitiesToBeDeletedConcurrent = new ConcurrentBag<Guid>();
		// Wrappers are processed in parallel, so their content OIDs go into a ConcurrentBag, which
		// is safe for concurrent adds; only items that pass IgnoringCast to IEntity<Guid>
		// contribute an OID.
		Parallel.ForEach(folderWrappers, parallelOptions, folderWrapper =>
		{
			IEnumerable<Guid> oids = folderWrapper.Content.IgnoringCast<ICloneableDetailEntity, IEntity<Guid>>()
				.Select(i => i.Oid);
			oidsOfAllEntitiesToBeDeletedConcurrent.AddRange(oids);
		});
		// Copying the bag into a HashSet removes duplicate entity OIDs before they are counted and
		// deleted.
		var oidsOfAllEntitiesToBeDeleted = new HashSet<Guid>(oidsOfAllEntitiesToBeDeletedConcurrent);

		string debugString =
			$"{oidsOfAllFoldersToBeDeleted.Count} folders and {oidsOfAllEntitiesToBeDeleted.Count} items to be deleted.";
		logger.Debug(debugString);

		// === DELETE FOLDER CONTENT START ===
		if (folderType != FolderType.ReportTemplate)
		{
			// The most important task is to delete the content of the specified folders.
			// If that can't be done, the folder should not be deleted.
			if (!await DeleteContentOfFoldersAsync(objectFactory, cancellationToken, progress, oidsOfAllEntitiesToBeDeleted, folderType)
				    .ConfigureAwait(false))
			{
				logger.Debug("Could not delete content of folders! OIDs on next line:");
				logger.Debug(oidsOfAllEntitiesToBeDeleted);
				return false;
			}
		}
		// === DELETE FOLDER CONTENT END ===

		// ===== Delete FOLDERS START =====
		var folderFilterSet = new FolderFilterSet();
		// The reload uses the primary keys of the whole hierarchy plus the user groups taken from
		// the principal's claims, so folders not returned under those groups are not deleted.
		folderFilterSet.AddPrimaryKeys(oidsOfAllFoldersToBeDeleted);
		IUserState userState = objectFactory.Create<IUserState>();
		folderFilterSet.AddUserGroups(userState.Principal.UserGroupsFromClaims());
		IList<Folder> refreshedFolders =
			await folderRepository.GetByFilterAsync(folderFilterSet, cancellationToken).ConfigureAwait(false);
		var foldersAllowedForDelete = new ConcurrentBag<Folder>();
		// Each folder is checked against the complete OID set, so a parent passes only when all of
		// its real child folders are in the same batch.
		Parallel.ForEach(refreshedFolders, parallelOptions, f =>
		{
			if (folderRepository.IsDeleteAllowed(f, oidsOfAllFoldersToBeDeleted, cancellationToken, progress))
			{
				f.SetTrackingStateToDeleted();
				foldersAllowedForDelete.Add(f);
			}
		});

		var listOfFoldersAllowedForDeletion = foldersAllowedForDelete.ToList();
		try
		{
			// Saving the folders that carry the Deleted tracking state performs the delete; for
			// types other than report templates, the content is already gone by this point.
			int affectedRows = await folderRepository.SaveAsync(listOfFoldersAllowedForDeletion, cancellationToken)
				.ConfigureAwait(false);
			logger.DebugFormat("Delete of {0} folder(s) affected {1} row(s).", foldersAllowedForDelete.Count,
				affectedRows);
		}
		catch (ColibriDbUpdateConcurrencyException ex)
		{
			logger.Error("could not delete all folders.", ex);
			return false;
		}

		// Custom properties are removed only after the folder save has succeeded, and only for the
		// folders that passed the delete check.
		if (!await propertyRepository
			    .DeleteCustomPropertiesAsync(propertyRepository, listOfFoldersAllowedForDeletion, cancellationToken,
				    progress).ConfigureAwait(false))
		{
			logger.Error("Could not delete custom properties.");
			return false;
		}

		if (folderType == FolderType.ReportTemplate)
		{
			// The most important task is to delete the folders.
			// If that can't be done, the folder's content should not be deleted.
			if (!await DeleteContentOfFoldersAsync(objectFactory, cancellationToken, progress,
				    oidsOfAllEntitiesToBeDeleted, folderType).ConfigureAwait(false))
			{
				logger.Debug("Could not delete content of folders! OIDs on next line:");
				logger.Debug(oidsOfAllEntitiesToBeDeleted);
				return false;
			}
		}

		return true; // success
	}

	/// <summary>
	/// Deletes the given entity OIDs in chunks of 100. Each chunk gets a filter set for the content
	/// type, the matching entities are loaded, and the base repository for that type deletes them.
	/// It returns false if any chunk's delete reports failure, and true when the set is empty.
	/// </summary>
	private static async Task<bool> DeleteContentOfFoldersAsync(IObjectFactory objectFactory,
		CancellationToken cancellationToken,
		IProgress<ProgressInformation> progress, HashSet<Guid> oidsOfAllEntitiesToBeDeleted, FolderType folderType)
	{
		IColibriLogger logger = objectFactory.CreateLogger(typeof(FolderRepositoryDeleteExtension));
		var repositoryInterfaceCollator = objectFactory.Create<IRepositoryInterfaceCollator>();
		var repositoryService = objectFactory.Create<IRepositoryService>();

		if (oidsOfAllEntitiesToBeDeleted.Count > 0)
		{
			bool successOfDeleteOfEntities = true;

			// Because the underlying repositories can't stand alone reasonably large parameters, the chunk size is set to 100.
			foreach (IEnumerable<Guid> oids in oidsOfAllEntitiesToBeDeleted.SplitInChunks(100))
			{
				Domain.EntitySearchParameters.FolderPkFilterSet entityFilterSet = repositoryService.GetFilterSetByElementType(folderType.ContentType,
					oids.ToArray());
				var entitiesToBeDeleted = await repositoryService.GetByFilterAsync<ModelBase>(folderType.ContentType,entityFilterSet,cancellationToken).ConfigureAwait(false);
				var repository = repositoryInterfaceCollator.GetBaseRepository(folderType.ContentType);
				// Because of the short-circuiting &&, once one chunk fails, the later chunks are
				// still loaded but their DeleteAsync is no longer called.
				successOfDeleteOfEntities = successOfDeleteOfEntities && await repository.DeleteAsync(new List<ModelBase>(entitiesToBeDeleted),folderType!,cancellationToken, progress).ConfigureAwait(false);
			}


			if (!successOfDeleteOfEntities)
			{
				logger.Error("Could not delete some of the entities!");
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Hands the entity OIDs to the base repository for the folder type's content type and returns
	/// its string result unchanged.
	/// </summary>
	public static async Task<string?> DeleteRequiresUserApprovalAsync(IObjectFactory objectFactory,
		HashSet<Guid> oidsOfAllEntitiesToBeDeleted, FolderType folderType, CancellationToken cancellationToken)
	{
		IRepositoryInterfaceCollator repositoryInterfaceCollator =
			objectFactory.Create<IRepositoryInterfaceCollator>();
		IBaseRepository repository = repositoryInterfaceCollator.GetBaseRepository(folderType.ContentType);

		return await repository.DeleteRequiresUserApprovalAsync(oidsOfAllEntitiesToBeDeleted, folderType, cancellationToken)
			.ConfigureAwait(false);
	}

	/// <summary>
	/// Wraps the single folder in a one-element array; a null folder therefore takes the
	/// nothing-to-delete path and returns true.
	/// </summary>
	public static async Task<bool> DeleteAsync(this IFolderRepository folderRepository,
		IObjectFactory objectFactory,
		Folder? folder, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		return await folderRepository
			.DeleteAsync(objectFactory, new[] { folder }, cancellationToken, progress)
			.ConfigureAwait(false);
	}

	/// <summary>
	/// Returns true when the folder has no real child folders, or when every one of them is in the
	/// given set. Example: a folder with children B and C and the set {A, B} gives false, because C
	/// is missing.
	/// </summary>
	public static bool IsDeleteAllowed(this IFolderRepository folderRepository, Folder folder,
		HashSet<Guid> oidsOfAllFoldersToBeDeleted, CancellationToken cancellationToken,
		IProgress<ProgressInformation> progress)
	{
		if (folder.RealChildFolders.Count == 0)
		{
			return true;
		}

		bool result = true;
		foreach (AbstractFolder realChildFolder in folder.RealChildFolders)
		{
			if (!oidsOfAllFoldersToBeDeleted.Contains(realChildFolder.Oid))
			{
				result = false;
				break;
			}
		}

		return result;
	}
}
