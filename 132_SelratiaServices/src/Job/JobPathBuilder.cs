/*
 * Fills the placeholders of a color quality's template save-path schema to produce a folder path
 * and job name. GetPathAndNameAsync does the work and the three public Try and Can methods call
 * it. It takes the schema from the template data and keeps any existing job name. It then passes
 * one StringBuilder through the path builder service, which replaces standard, template, colorant
 * set, Lab/LCh, If-Less, user, group, date, custom-property, brand/SKU and job-id entries. Callers
 * split the result into folder path and name, and then rename the job, create and assign its
 * folder, or only check that both parts exist.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Abstractions;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Startup.Common.Abstractions;
using JetBrains.Annotations;

namespace Selratia.Services.Job
{
	public class JobPathBuilder : IJobPathBuilder
	{
		#region constructor

		/// <summary>
		/// Only stores the dependencies; the [NotNull] annotations are analysis hints and are not
		/// checked at runtime.
		/// </summary>
		public JobPathBuilder([NotNull] IPathBuilderService pathBuilderService,
			[NotNull] IColibriLoggerSingleton logger,
			[NotNull] IColorCoordinateCalculator colorCoordinateCalculator,
			[NotNull] IColibriStatusPoco colibriStatusPoco,
			[NotNull] IDateTimeAdapter dateTimeAdapter,
			[NotNull] IAppType appType,
			[NotNull] IUserState userState,
			[NotNull] IBrandAndDesignService brandAndDesignService,
			[NotNull] IFolderRepository folderRepository,
			[NotNull] IColibriUserGroupRepository colibriUserGroupRepository,
			[NotNull] IColorantSetRepository colorantSetRepository,
			[NotNull] IFolderFactory folderFactory,
			[NotNull] IUserGroupFolderFactory userGroupFolderFactory)
		{
			this.pathBuilderService = pathBuilderService;
			this.logger = logger;
			this.colorCoordinateCalculator = colorCoordinateCalculator;
			this.colibriStatusPoco = colibriStatusPoco;
			this.dateTimeAdapter = dateTimeAdapter;
			this.appType = appType;
			this.userState = userState;
			this.brandAndDesignService = brandAndDesignService;
			this.folderRepository = folderRepository;
			this.colibriUserGroupRepository = colibriUserGroupRepository;
			this.colorantSetRepository = colorantSetRepository;
			this.folderFactory = folderFactory;
			this.userGroupFolderFactory = userGroupFolderFactory;
		}

		#endregion

		public async Task<Tuple<bool, string>> TrySetNameFromSavePathSchemaAsync(ColorQuality colorQuality,
			FolderType folderType, CancellationToken cancellationToken)
		{
			// An undefined or whitespace-only schema comes back as "", so the empty check below
			// catches it.
			var savePath = await GetPathAndNameAsync(colorQuality, cancellationToken).ConfigureAwait(false);
			if (String.IsNullOrEmpty(savePath))
			{
				this.logger.Debug("No save path set.");
				return new Tuple<bool, string>(false, "");
			}

			this.pathBuilderService.SplitPathAndName(savePath, out var path, out var name);

			// If the job already had a name, GetPathAndNameAsync used that name as the name part,
			// so here it is kept, with any placeholders in it filled.
			colorQuality.Name = name;

			// The Tuple holds success and the name that was applied; failure returns (false, "").
			return new Tuple<bool, string>(true, name);
		}

		/// <summary>
		/// tries to create and set the folder of a colorQuality
		/// </summary>
		/// <param name="colorQuality"></param>
		/// <param name="folderType"></param>
		public async Task<Tuple<bool, string>> TryCreateAndSetFolderFromSavePathSchemaAsync(
			ColorQuality colorQuality,
			FolderType folderType, CancellationToken cancellationToken)
		{
			var savePath = await GetPathAndNameAsync(colorQuality, cancellationToken).ConfigureAwait(false);
			if (String.IsNullOrEmpty(savePath))
			{
				this.logger.Debug("No save path set.");
				return new Tuple<bool, string>(false, "");
			}

			this.pathBuilderService.SplitPathAndName(savePath, out var path, out var name);

			// Creates any missing folders along the path and returns the leaf folder; the creation
			// option uses the default group-inheritance enum value.
			var colorQualityFolder = await this.folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(userState,
				path, folderType, new FolderCreationOption(default(FolderCreationGroupInheritanceEnum)), logger, folderFactory, userGroupFolderFactory,
				cancellationToken).ConfigureAwait(false);

			// Moves the color quality into the leaf folder by its Oid, which needs the preceding
			// call to have returned a folder.
			await colorQuality.ChangeFolderAsync(this.folderRepository, colorQualityFolder.Oid)
				.ConfigureAwait(false);

			// Unlike TrySetNameFromSavePathSchemaAsync, this returns the folder path and not the
			// name.
			return new Tuple<bool, string>(true, path);
		}

		public async Task<bool> CanGenerateValidPathAndNameAsync(ColorQuality colorQuality, CancellationToken cancellationToken)
		{
			string savePath = await GetPathAndNameAsync(colorQuality, cancellationToken).ConfigureAwait(false);

			this.pathBuilderService.SplitPathAndName(savePath, out var path, out var name);

			// Returns true only when both the folder part and the name part are non-empty after
			// splitting.
			return !String.IsNullOrEmpty(path) && !String.IsNullOrEmpty(name);
		}
		
		#region private
		
		private string GetCompleteSavePath(ColorQuality colorQuality)
		{
			var path = colorQuality.Settings.TemplateData.GetCompleteSavePath();
			// The leading slash is removed before the path is split or used for folder creation.
			return this.folderRepository.RemoveLeadingSlash(path);
		}

		public async Task<string> GetPathAndNameAsync(ColorQuality colorQuality, CancellationToken cancellationToken)
		{
			string path = GetCompleteSavePath(colorQuality);
			if (String.IsNullOrWhiteSpace(path))
			{
				this.logger.WarnFormat("SavePathSchema not defined in '{0}'", this.GetType().Name);
				return "";
			}

			this.pathBuilderService.SplitPathAndName(path, out string filePath, out string fileName);
			if (!String.IsNullOrEmpty(colorQuality.Name))
			{
				// Example: if the schema splits into "A/B" and "C" and the job is named "X", the
				// path becomes "A/B/X", so the existing name replaces the schema's name part.
				path = $@"{filePath}/{colorQuality.Name}";
			}

			var builder = new StringBuilder(path);

			// Only the first measurement of the target supplies the standard, colorant set,
			// spectrum and Lab values.
			JobMeasurement? measurement = colorQuality.Target?.Measurements?.FirstOrDefault();
			var standardName = measurement?.ColorStandard?.Name;

			// replace standard name, regardless of existance of measurement settings:
			this.pathBuilderService.ReplaceStandardName(builder, standardName);
			// The standard folder path is resolved from OriginalStandardOid, which is null when
			// there is no measurement or standard.
			await this.pathBuilderService.ReplaceStandardFolderPathAsync(measurement?.ColorStandard?.OriginalStandardOid,builder, cancellationToken)
				.ConfigureAwait(false);

			//replace template name
			var templateName = colorQuality.Settings.TemplateData.TemplateName;
			this.pathBuilderService.ReplaceTemplateName(builder, templateName);
			await this.pathBuilderService
				.ReplaceTemplateFolderPathAsync(colorQuality.Settings.TemplateData.TemplateFolderOid,
					builder, cancellationToken).ConfigureAwait(false);

			// Yields "" when no colorant set preview is found.
			var colorantSetName = await LoadFirstOrDefaultColorantSetNameAsync(colorQuality, cancellationToken);
			this.pathBuilderService.ReplaceColorantSetName(builder, colorantSetName);
			
			var measurementData = measurement?.GetDataAs<AbstractJobMeasurementData>();
			// Only the first over-white spectrum of the measurement data is used.
			var overWhiteSpectra = measurementData
				?.GetOnlyOverwhiteSpectra()
				?.FirstOrDefault();

			if (overWhiteSpectra == null)
			{
				// On this branch the L, a, b, C, h and If-Less entries are not replaced.
				this.logger.WarnFormat("No spectrum found in '{0}'.", this.GetType());
			}
			else
			{
				// Converts the spectrum with the default illuminant and observer from the status
				// object, and the measurement's bandpass-corrected state converted to a
				// spectrometer setting.
				var labch =
					this.colorCoordinateCalculator.LabChFromSpectrum(overWhiteSpectra,
						this.colibriStatusPoco.DefaultStdIlluminant,
						this.colibriStatusPoco.DefaultStdObserver,
						((ColorQualityBandpassCorrectedStateExtensions.ConvertToSpectrometer(measurementData.BandpassCorrectedState))));
				// These replace methods return a builder, and it is reassigned so later steps use
				// the returned instance.
				builder = this.pathBuilderService.ReplaceLValue(builder, labch.L);
				builder = this.pathBuilderService.ReplaceAValue(builder, labch.a);
				builder = this.pathBuilderService.ReplaceBValue(builder, labch.b);
				builder = this.pathBuilderService.ReplaceCValue(builder, labch.C);
				builder = this.pathBuilderService.ReplaceHValue(builder, labch.h);

				// Repeats while "<If-Less(" still occurs, each time passing the ordinal index of
				// the first occurrence. The loop ends only if ReplaceIfLess removes or rewrites
				// that occurrence.
				while (builder.ToString().IndexOf(IfLessTagBegin, StringComparison.Ordinal) != -1)
				{
					builder = this.pathBuilderService.ReplaceIfLess(builder,
						builder.ToString().IndexOf(IfLessTagBegin, StringComparison.Ordinal), labch);
				}
			}

			string userId = this.userState.GetUserId();
			this.pathBuilderService.ReplaceUser(builder, userId);
			// The user's default folder-access group supplies the group name. If the group is not
			// found, the group entry is left unreplaced.
			var defaultAccessGroup = this.userState.GetFolderAccessDefaultGroupOid(this.logger);
			var group = await this.colibriUserGroupRepository
				.GetSingleAsync(defaultAccessGroup, cancellationToken)
				.ConfigureAwait(false);
			if (group == null)
			{
				this.logger.WarnFormat("Could not find user group '{0}' in '{1}'", defaultAccessGroup, this.GetType());
			}
			else
			{
				var groupName = group.Name;
				this.pathBuilderService.ReplaceGroup(builder, groupName);
			}

			// The date is taken in UTC, and its formatting may depend on the app type.
			this.pathBuilderService.ReplaceDate(builder, this.dateTimeAdapter.UtcNow, appType);
			
			//these steps must be placed after all other name inserts
			this.pathBuilderService.ReplaceCustomProperties(builder, colorQuality.CustomPropertiesAsReadOnly);
			// Brand, SKU and job-id entries are filled last, after custom properties.
			await ReplaceBrandRelatedElementsAsync(colorQuality, builder, cancellationToken).ConfigureAwait(false);

			string result = builder.ToString();
			return result;
		}

		private async Task<string> LoadFirstOrDefaultColorantSetNameAsync(
			ColorQuality colorQuality,
			CancellationToken ct = default
		)
		{
			// A measurement without a recipe maps to Guid.Empty, and no measurements gives an
			// empty array. In both cases the first Oid is Guid.Empty and it is still queried.
			var colorantSetOids = colorQuality?.Target?.Measurements?.Select(i => i?.MeasurementRecipe?.ColorantSetOid ?? Guid.Empty)?.ToArray() ?? Array.Empty<Guid>();
			var colorantSetOid = colorantSetOids.FirstOrDefault();
			var colorantSetPreview = await this.colorantSetRepository.GetPreviewsAsync([colorantSetOid], ct);

			// Returns "" when the repository returns no preview or the preview has no name.
			return colorantSetPreview.FirstOrDefault()?.Name ?? "";
		}

		//Fetches SKU,Brand,SubBrand related elements if needed.
		private async Task ReplaceBrandRelatedElementsAsync(ColorQuality colorQuality, StringBuilder name, CancellationToken cancellationToken)
		{
			// Records which key groups occur so that the brand service is called only for data the
			// schema uses.
			var containBrandKey = this.pathBuilderService.ContainsKey(name, "BrandID") ||
			                      this.pathBuilderService.ContainsKey(name, "BrandName");
			var containSubBrandKey = this.pathBuilderService.ContainsKey(name, "SubBrandID") ||
			                         this.pathBuilderService.ContainsKey(name, "SubBrandName");
			var containSkuKey = this.pathBuilderService.ContainsKey(name, "SKUID") ||
			                    this.pathBuilderService.ContainsKey(name, "SKUName");

			string brandId = String.Empty;
			string brandName = String.Empty;
			string subBrandId = String.Empty;
			string subBrandName = String.Empty;
			string skuId = String.Empty;
			string skuName = String.Empty;

			//Fetches Brand related stuffs if needed.
			if (colorQuality.ClassicDesignOid.HasValue && (containBrandKey | containSubBrandKey | containSkuKey))
			{
				IBrandItemResponseDto? sku =
					await this.brandAndDesignService.GetSkuAsync(colorQuality.ClassicDesignOid.Value, cancellationToken).ConfigureAwait(false);
				if (sku != null)
				{
					skuId = sku.Id;
					skuName = sku.Name;

					// Brand details are fetched by the SKU's RootBrandOid only when brand or
					// sub-brand keys occur.
					if (containBrandKey || containSubBrandKey)
					{
						var brand =
							(await this.brandAndDesignService.GetBrandDetailsAsync(sku.RootBrandOid, cancellationToken).ConfigureAwait(false));

						if (brand != null)
						{
							brandId = brand.Id;
							brandName = brand.Name;

							if (containSubBrandKey)
							{
								// The sub-brand is the entry in the root brand's list whose Oid
								// equals the SKU's direct parent brand Oid.
								ISubBrandResponseDto? subBrand = brand.SubBrands.FirstOrDefault(b => b.Oid == sku.DirectParentBrandOid);
								if (subBrand != null)
								{
									subBrandId = subBrand.Id;
									subBrandName = subBrand.Name;
								}
							}
						}
					}
				}
			}

			// These six replacements always run, using String.Empty for any value that was not
			// fetched or found.
			this.pathBuilderService.ReplaceBrandId(name, brandId);
			this.pathBuilderService.ReplaceBrandName(name, brandName);
			this.pathBuilderService.ReplaceSubBrandId(name, subBrandId);
			this.pathBuilderService.ReplaceSubBrandName(name, subBrandName);
			this.pathBuilderService.ReplaceSkuId(name, skuId);
			this.pathBuilderService.ReplaceSkuName(name, skuName);

			// JobID is replaced only when the job has a non-empty BusinessId; otherwise the key
			// stays in the text.
			if (this.pathBuilderService.ContainsKey(name, "JobID") && !string.IsNullOrEmpty(colorQuality.BusinessId))
			{
				this.pathBuilderService.ReplaceJobId(name, colorQuality.BusinessId);
			}
		}

		#endregion
		
	
		private readonly IColibriLoggerSingleton logger;
		private readonly IPathBuilderService pathBuilderService;
		private readonly IColorCoordinateCalculator colorCoordinateCalculator;
		private readonly IColibriStatusPoco colibriStatusPoco;
		private readonly IDateTimeAdapter dateTimeAdapter;
		private readonly IAppType appType;

		private readonly IFolderRepository folderRepository;
		private readonly IColibriUserGroupRepository colibriUserGroupRepository;
		private readonly IColorantSetRepository colorantSetRepository;
		private readonly IUserState userState;
		private readonly IBrandAndDesignService brandAndDesignService;
		private readonly IFolderFactory folderFactory;
		private readonly IUserGroupFolderFactory userGroupFolderFactory;
		/// <summary>
		/// Opening of an If-Less tag; GetPathAndNameAsync searches for it with ordinal comparison
		/// to drive the ReplaceIfLess loop.
		/// </summary>
		private const string IfLessTagBegin = "<If-Less(";
	}

}
