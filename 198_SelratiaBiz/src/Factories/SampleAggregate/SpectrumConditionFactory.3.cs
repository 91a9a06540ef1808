using Selratia.Biz.Factories.ColorQualityAggregate;
using Selratia.Domain.DbEntities.Order;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Factories;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Biz.Factories.SampleAggregate;

public partial class SpectrumConditionFactory : EntityFactoryBase<SpectrumCondition>, ISpectrumConditionFactory
{
	private partial class FactsConditionPrivate : IFactsCondition, ISpecularCondition, IFilterTypePropertyInternals
	{
		/// <summary>
		/// The spectrum format is fixed at construction; no member shown here changes it
		/// afterwards.
		/// </summary>
		public FactsConditionPrivate(ColorQualitySpectrumFormat spectrumFormat)
		{
			this.spectrumFormat = spectrumFormat;
		}

		/// <summary>
		/// The filter type has no backing field here; both accessors go through the explicit
		/// IFilterTypePropertyInternals implementation, so storage and any checks live there and
		/// this property cannot diverge from it.
		/// </summary>
		public ColorQualityFilterType ColorQualityFilterType
		{
			get => ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
			set => ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
		}
		
		public ColorQualitySpectrumFormat GetFactsSpectrumFormat()
		{
			return spectrumFormat;
		}
	}
}
