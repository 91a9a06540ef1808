/*
 * Wraps a job condition entity for editing: each property keeps its own notifying copy and writes
 * a changed value straight through to the entity. Only changes reported by SetValue reach the
 * entity, and the display name is always read from the entity itself.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System;

namespace Selratia.Ui.Widgets.JobConditions.Models
{
	public class JobConditionModel : NotifyingObject
	{
		private readonly JobCondition jobCondition;

		private Guid oid;

		private string name;

		private bool? subtractGlossStd;

		private double? glossSubtractionStd;

		private bool? subtractGlossSample;

		private double? glossSubtractionSample;

		private double? instrumentFactor;

		private double? instrumentOffset;

		/// <summary>
		/// Reads the entity's display name; assigning it sets Name instead.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return jobCondition.DisplayName;
			}
			set
			{
				Name = value;
			}
		}

		public Guid Oid
		{
			get
			{
				return oid;
			}
			private set
			{
				SetValue(ref oid, value, "Oid");
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// The entity is updated and DisplayName raised only when the value changed and
				// differs from the current display name; entering exactly the shown display name
				// changes the field but not the entity.
				if (SetValue(ref name, value, "Name") && value != DisplayName)
				{
					jobCondition.Name = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		public bool? SubtractGlossStd
		{
			get
			{
				return subtractGlossStd;
			}
			set
			{
				// The entity field is written only when the value actually changed, so reassigning
				// the same value leaves it untouched.
				if (SetValue(ref subtractGlossStd, value, "SubtractGlossStd"))
				{
					jobCondition.SubtractGlossStd = value;
				}
			}
		}

		public double? GlossSubtractionStd
		{
			get
			{
				return glossSubtractionStd;
			}
			set
			{
				if (SetValue(ref glossSubtractionStd, value, "GlossSubtractionStd"))
				{
					jobCondition.GlossSubtractionStd = value;
				}
			}
		}

		public bool? SubtractGlossSample
		{
			get
			{
				return subtractGlossSample;
			}
			set
			{
				if (SetValue(ref subtractGlossSample, value, "SubtractGlossSample"))
				{
					jobCondition.SubtractGlossSample = value;
				}
			}
		}

		public double? GlossSubtractionSample
		{
			get
			{
				return glossSubtractionSample;
			}
			set
			{
				if (SetValue(ref glossSubtractionSample, value, "GlossSubtractionSample"))
				{
					jobCondition.GlossSubtractionSample = value;
				}
			}
		}

		public double? InstrumentFactor
		{
			get
			{
				return instrumentFactor;
			}
			set
			{
				if (SetValue(ref instrumentFactor, value, "InstrumentFactor"))
				{
					jobCondition.InstrumentFactor = value;
				}
			}
		}

		public double? InstrumentOffset
		{
			get
			{
				return instrumentOffset;
			}
			set
			{
				if (SetValue(ref instrumentOffset, value, "InstrumentOffset"))
				{
					jobCondition.InstrumentOffset = value;
				}
			}
		}

		public JobConditionModel(JobCondition jobCondition)
		{
			this.jobCondition = jobCondition;
			// Seeding through the setters writes each non-default value back to the entity; for
			// Name this also needs the name to differ from the display name.
			Oid = jobCondition.Oid;
			Name = jobCondition.Name;
			GlossSubtractionStd = jobCondition.GlossSubtractionStd;
			GlossSubtractionSample = jobCondition.GlossSubtractionSample;
			SubtractGlossStd = jobCondition.SubtractGlossStd;
			SubtractGlossSample = jobCondition.SubtractGlossSample;
			InstrumentFactor = jobCondition.InstrumentFactor;
			InstrumentOffset = jobCondition.InstrumentOffset;
		}
	}
}
