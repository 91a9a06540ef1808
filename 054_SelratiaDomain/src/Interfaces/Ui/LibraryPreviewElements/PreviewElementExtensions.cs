/*
 * Maps a preview element to the search data type it belongs to by testing its interface types in a
 * fixed order.
 */
using System;
using Selratia.Domain.Search;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public static class PreviewElementExtensions
{
	public static SearchDataType GetSearchDataType(this IPreviewElement previewElement)
	{
		// The first matching test wins, so an element that implements several of these interfaces
		// gets the earliest type listed.
		if (previewElement is IPreviewStandard or IPreviewSample or IPreviewAbstractSample or IPreviewMeasurementHistoryModel)
		{
			return SearchDataType.Standard;
		}

		if (previewElement is IPreviewRecipe or IPreviewResult)
		{
			return SearchDataType.Result;
		}

		if (previewElement is IPreviewColorQuality)
		{
			return SearchDataType.ColorQuality;
		}

		if (previewElement is IPreviewSubstrate)
		{
			return SearchDataType.Substrate;
		}

		if (previewElement is IPreviewBrand)
		{
			return SearchDataType.Brand;
		}

		if (previewElement is IPreviewSku)
		{
			return SearchDataType.Sku;
		}

		if (previewElement is IPreviewJobBase)
		{
			return SearchDataType.QcJob;
		}

		// Search result previews carry their own data type and report it directly.
		if (previewElement is IPreviewSearchResult psr)
		{
			return psr.SearchDataTypeSafe;
		}

		// Any other element type throws; a null element matches no pattern and fails here when
		// GetType is called.
		throw new NotImplementedException($"Type '{previewElement.GetType()}' not implemented.");
	}
}
