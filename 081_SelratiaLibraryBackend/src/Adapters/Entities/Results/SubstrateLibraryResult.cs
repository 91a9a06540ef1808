/*
 * Library-listing row for a substrate in a folder, with short colour-value names, status, sample
 * type, preview, dates and optional property pairs. SubstrateSearchFacade.GetByFolderAsync copies
 * each row field for field into SubstrateLibraryResultDto.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class SubstrateLibraryResult
{
	public Guid Oid { get; set; }
	public string Name { get; set; }
	public string? Id { get; set; }
	public double? L { get; set; }
	public double? A { get; set; }
	public double? B { get; set; }
	public double? C { get; set; }
	public double? H { get; set; }
	public LifeCycleStatusEnum? StatusEnum { get; set; }
	public SampleTypeEnum SampleTypeEnum { get; set; }
	public string ColorPreview { get; set; }
	public DateTime CreationDate { get; set; }
	public DateTime? ModificationDate { get; set; }
	public Guid FolderOid { get; set; }

	public List<PropertyResult>? Properties { get; set; }
}
