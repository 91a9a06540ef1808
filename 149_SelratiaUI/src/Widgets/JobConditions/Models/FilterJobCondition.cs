/*
 * Holds the editable filter values of a job condition and notifies the UI of each change. Two
 * setters derive other values. The specular geometry code sets IsMultiAngle and rebuilds the angle
 * list, and the filter type id sets Cutoff from the filter type. The constructor seeds every
 * property from a facts condition, using wildcard codes when the condition or a value is missing.
 * Its order of assignments decides which cutoff wins.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Collections;
using Selratia.Spectrometer.Abstractions.Constants;
using ObriLin.Core.Notification;
using System;
using System.Collections.Generic;
using Selratia.Domain.Extensions;
using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Ui.Widgets.JobConditions.Models
{
	public class FilterJobCondition : NotifyingObject
	{
		private Guid defaultConditionOid;

		private string specularGeometryTypeCode;

		private string instrumentId;

		private ImprovedObservableCollection<string> angles;

		private bool isMultiAngle;

		private string instrumentSerialNumber;

		/// <summary>
		/// A copy of the shared filter collection, so changes to this list leave the shared
		/// collection untouched.
		/// </summary>
		public readonly List<ColorQualityFilterType> FilterTypes;

		private string filterTypeId;

		private string aperture;

		private int? cutoff;

		public Guid DefaultConditionOid
		{
			get
			{
				return defaultConditionOid;
			}
			set
			{
				SetValue(ref defaultConditionOid, value, "DefaultConditionOid");
			}
		}

		public string SpecularGeometryTypeCode
		{
			get
			{
				return specularGeometryTypeCode;
			}
			set
			{
				SetValue(ref specularGeometryTypeCode, value, "SpecularGeometryTypeCode");
				// The derived values below are recomputed on every assignment, even when SetValue
				// reports no change.
				Constants.GeometryType geometryType = Constants.SpecularGeometryType.FromCodeOrDefault(value).GetGeometryType();
				IsMultiAngle = geometryType.IsReallyMultiAngle;
				// The angle list starts with an empty entry, followed by one entry per angle using
				// 1-based indices; for example, three angles give four entries: the empty string
				// and angles 1, 2 and 3.
				ImprovedObservableCollection<string> improvedObservableCollection = new ImprovedObservableCollection<string>
				{
					string.Empty
				};
				ImprovedObservableCollection<string> improvedObservableCollection2 = improvedObservableCollection;
				for (int num = 0; num < geometryType.NumberOfAngles; num++)
				{
					improvedObservableCollection2.Add(geometryType.GetAspecularAngle(num + 1));
				}
				Angles = improvedObservableCollection2;
			}
		}

		public string InstrumentId
		{
			get
			{
				return instrumentId;
			}
			set
			{
				SetValue(ref instrumentId, value, "InstrumentId");
			}
		}

		public ImprovedObservableCollection<string> Angles
		{
			get
			{
				return angles;
			}
			private set
			{
				SetValue(ref angles, value, "Angles");
			}
		}

		public bool IsMultiAngle
		{
			get
			{
				return isMultiAngle;
			}
			private set
			{
				SetValue(ref isMultiAngle, value, "IsMultiAngle");
			}
		}

		public string InstrumentSerialNumber
		{
			get
			{
				return instrumentSerialNumber;
			}
			set
			{
				SetValue(ref instrumentSerialNumber, value, "InstrumentSerialNumber");
			}
		}

		public string FilterTypeId
		{
			get
			{
				return filterTypeId;
			}
			set
			{
				SetValue(ref filterTypeId, value, "FilterTypeId");
				// Overwrites any Cutoff set earlier with the cutoff of the chosen filter type.
				Cutoff = ColorQualityFilterType.FromId(filterTypeId).Cutoff;
			}
		}

		public string Aperture
		{
			get
			{
				return aperture;
			}
			set
			{
				SetValue(ref aperture, value, "Aperture");
			}
		}

		public int? Cutoff
		{
			get
			{
				return cutoff;
			}
			set
			{
				SetValue(ref cutoff, value, "Cutoff");
			}
		}

		public FilterJobCondition(IFactsCondition factsCondition, Guid newDefaultConditionOid)
		{
			DefaultConditionOid = newDefaultConditionOid;
			// Gives Angles an empty list first; setting the geometry code below replaces it.
			Angles = new ImprovedObservableCollection<string>();
			FilterTypes = new List<ColorQualityFilterType>(ColorQualityFilterType.FilterCollection);
			SpecularGeometryTypeCode = factsCondition?.GetSpecularGeometryType()?.Code ?? SpecularGeometryType.Wildcard.Code;
			InstrumentId = factsCondition?.InstrumentTypeId ?? InstrumentType.Wildcard.InstrumentId;
			FilterTypeId = factsCondition?.FilterTypeId ?? FilterType.Wildcard.FilterId;
			InstrumentSerialNumber = factsCondition?.InstrumentSerialNumber ?? null;
			Aperture = factsCondition?.Aperture ?? null;
			// Runs after FilterTypeId, so it replaces the cutoff derived from the filter type;
			// with no facts condition, Cutoff ends as null even for a filter type that has a
			// cutoff.
			Cutoff = factsCondition?.CutOff;
		}
	}
}
