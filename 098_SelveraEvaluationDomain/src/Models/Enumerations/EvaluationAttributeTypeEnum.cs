/*
 * Defines a fixed set of evaluation attribute types as static instances. Each instance has its own
 * Guid key, localized display text and the oids of the core attribute types it links to. Every
 * instance registers itself in a static dictionary from its constructor, so TryGetFromAttributeOid
 * can map an oid back to its instance. The three delta types each link three core oids, and the
 * measurement types link none.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;

using Selvera.Evaluation.Localization;

using TypeCore = Selratia.Compute.Attributes.Abstractions.Enums.AttributeTypeCore;

namespace Selvera.Evaluation.Domain.Models.Enumerations;

public class EvaluationAttributeTypeEnum
{
	/// <summary>
	/// This field must stay declared above the static instances, because static initializers run in
	/// textual order. Below them, the dictionary would still be null when the constructors call
	/// Add.
	/// </summary>
	private static readonly Dictionary<Guid, EvaluationAttributeTypeEnum> AllEvaluationAttributes = [];

	private EvaluationAttributeTypeEnum(Guid attributeOid, string displayName, string description, Guid[] linkedAttributeTypeOids)
	{
		this.AttributeOid = attributeOid;
		this.DisplayName = displayName;
		this.Description = description;
		this.LinkedAttributeTypeOids = linkedAttributeTypeOids;

		// Dictionary.Add throws on a duplicate key, so two instances sharing a Guid would make
		// type initialization fail.
		AllEvaluationAttributes.Add(this.AttributeOid, this);
	}

	/// <summary>
	/// Only the oids of the instances declared here are found. A linked core oid such as
	/// TypeCore.DeltaL's is not registered, so it returns false with null.
	/// </summary>
	public static bool TryGetFromAttributeOid(Guid attributeOid, out EvaluationAttributeTypeEnum? evaluationAttribute)
	{
		if (AllEvaluationAttributes.TryGetValue(attributeOid, out evaluationAttribute))
		{
			return true;
		}
		else
		{
			evaluationAttribute = null;
			return false;
		}
	}

	public Guid AttributeOid { get; init; }

	public string DisplayName { get; init; }

	public string Description { get; init; }

	public Guid[] LinkedAttributeTypeOids { get; init; }

	/// <summary>
	/// The first Guid is this type's own key, separate from the linked core oids in the array.
	/// </summary>
	public static readonly EvaluationAttributeTypeEnum DeltaLab = new(new Guid("50bdf4f0-5faf-46c5-8d1c-36d8223bbce7"), Literals.DeltaLab, Literals.DeltaLabDescription
		, [TypeCore.DeltaL.AttributeOid, TypeCore.DeltaA.AttributeOid, TypeCore.DeltaB.AttributeOid]);

	public static readonly EvaluationAttributeTypeEnum DeltaLch = new(new Guid("0A81E0F8-2CA9-40E2-BD37-E99212C37C40"), Literals.DeltaLch, Literals.DeltaLchDescription
		, [TypeCore.DeltaL.AttributeOid, TypeCore.DeltaC.AttributeOid, TypeCore.DeltaH.AttributeOid]);

	public static readonly EvaluationAttributeTypeEnum DeltaXyz = new(new Guid("779A5A81-BF4C-42E3-A7D2-5B1F2CEDE588"), Literals.DeltaXyz, Literals.DeltaXyzDescription
		, [TypeCore.DeltaX.AttributeOid, TypeCore.DeltaY.AttributeOid, TypeCore.DeltaZ.AttributeOid]);

	/// <summary>
	/// The measurement types have empty link arrays, so they map to no core attribute types.
	/// </summary>
	public static readonly EvaluationAttributeTypeEnum MeasurementDate = new(new Guid("7b1262e6-8b2d-4721-b3ec-94213f8207ff")
		, Literals.MeasurementDate, Literals.MeasurementDateDescription, []);

	public static readonly EvaluationAttributeTypeEnum MeasurementIndex = new(new Guid("89c7c077-de8a-4767-949b-d297aca7aa42")
		, Literals.MeasurementIndex, Literals.MeasurementIndexDescription, []);

	public static readonly EvaluationAttributeTypeEnum MeasurementPassFail = new(new Guid("d0f9be58-7350-41f8-b849-74f59a703c21")
		, Literals.MeasurementPassFail, Literals.MeasurementPassFailDescription, []);

	public static readonly EvaluationAttributeTypeEnum MeasurementPreview = new(new Guid("22e9cbca-9540-4e2b-89c4-30c78675fd1c")
		, Literals.MeasurementPreview, Literals.MeasurementPreviewDescription, []);

	public static readonly EvaluationAttributeTypeEnum MeasurementType = new(new Guid("5ea91f94-746b-49c1-9485-d9cb45ae4c7f")
		, Literals.MeasurementType, Literals.MeasurementTypeDescription, []);
}
