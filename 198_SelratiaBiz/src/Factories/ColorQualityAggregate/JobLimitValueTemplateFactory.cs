/*
 * Produces JobLimitValueTemplate presets: the public set builders combine private per-grade
 * helpers, and each helper calls Create with a fixed name, a half-opacity color constant and an
 * index.
 */
namespace Selratia.Biz.Factories.ColorQualityAggregate;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

public class JobLimitValueTemplateFactory : IJobLimitValueTemplateFactory
{
	public JobLimitValueTemplate Create(string name, string color, int index)
	{
		// Only the name is null-checked; the color is passed on unchecked.
		EntityFactoryBase.NullCheckS(name, nameof(name));
		return new JobLimitValueTemplate(name, color, index);
	}

	public JobLimitValueTemplate[] CreatePassedFailed()
	{
		return new[] { CreatePassed(), CreateFailed() };
	}

	public JobLimitValueTemplate[] CreatePassedBorderlineFailed()
	{
		// Failed keeps index 3 here too, so this set uses 0, 1 and 3 with 2 unused; the indices
		// are still distinct, which JobLimitTemplateFactory.Create requires.
		return new[] { CreatePassed(), CreateBorderline(), CreateFailed() };
	}

	public JobLimitValueTemplate[] CreateAbcd()
	{
		// Indices run 0 to 3; A and D share green and red with Passed and Failed.
		return new[] { CreateA(), CreateB(), CreateC(), CreateD() };
	}

	private JobLimitValueTemplate CreatePassed()
	{
		return Create("passed", ColorConstants.GreenWithHalfOpacity, 0);
	}

	private JobLimitValueTemplate CreateBorderline()
	{
		return Create("borderline", ColorConstants.OrangeWithHalfOpacity, 1);
	}

	private JobLimitValueTemplate CreateFailed()
	{
		return Create("failed", ColorConstants.RedWithHalfOpacity, 3);
	}

	private JobLimitValueTemplate CreateA()
	{
		return Create("A", ColorConstants.GreenWithHalfOpacity, 0);
	}

	private JobLimitValueTemplate CreateB()
	{
		return Create("B", ColorConstants.YellowWithHalfOpacity, 1);
	}

	private JobLimitValueTemplate CreateC()
	{
		return Create("C", ColorConstants.OrangeWithHalfOpacity, 2);
	}

	private JobLimitValueTemplate CreateD()
	{
		return Create("D", ColorConstants.RedWithHalfOpacity, 3);
	}
}
