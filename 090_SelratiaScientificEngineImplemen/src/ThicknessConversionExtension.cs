/*
 * Fills the native tagged Thickness union from an IThickness DTO by matching its concrete type,
 * and fills native spans from lists of those DTOs. Each case sets the tag first and then fills
 * only the union member that the tag selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ThicknessConversionExtension
{
	public static void SetFromDto(
		this ref Thickness blittable,
		IThickness value,
		PinManager pinManager)
	{
		// Three DTO subtypes are recognised; a null value matches no type pattern and falls
		// through to the default throw.
		switch (value)
		{
			case ThicknessDefinitionIdDto thicknessdefinitioniddto:
			{
				// The tag and the member written must agree, or the tag would name a member that
				// holds no data.
				blittable.tag = Thickness.ThicknessTags.ThicknessDefinitionId;
				blittable.u.ThicknessDefinitionId.SetFromDto(thicknessdefinitioniddto, pinManager);
				break;
			}
			case ThicknessValueDto thicknessvaluedto:
			{
				blittable.tag = Thickness.ThicknessTags.ThicknessValue;
				blittable.u.ThicknessValue.SetFromDto(thicknessvaluedto, pinManager);
				break;
			}
			case OpaqueThicknessDto opaquethicknessdto:
			{
				blittable.tag = Thickness.ThicknessTags.OpaqueThickness;
				blittable.u.OpaqueThickness.SetFromDto(opaquethicknessdto, pinManager);
				break;
			}
			default: throw new ArgumentOutOfRangeException(nameof(value), "Unknown variant subtype");
		}
	}

	public static void SetFromDto(
		this ref CApiSpan<Thickness> span,
		IList<IThickness>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		var items = new Thickness[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
