/*
 * Checks that Calc does not throw when the scientific engine cannot be found: its result has
 * is_error set, res null, and an err message saying the engine is missing.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations;
using Xunit;

namespace Enterprise.Tests
{
    public class ScientificEngineTests
    {
        [Fact]
        public void CalcReturnsTheEnginesErrorAsAnErrorDtoWhenTheEngineIsNotPresent()
        {
            var calc = new Calc(NullLogger<Calc>.Instance);
            var input = new CalcDeltaEInputDto(new LightDto(10, 10, new IlluminantNameDto("D65")), new[] { 0.5, 0.6 }, new[] { 0.4, 0.6 });

            var result = calc.CalcDeltaE(input);

            Assert.True(result.is_error);
            Assert.Null(result.res);
            Assert.Contains("scientific engine is not present", result.err.error_message);
        }
    }
}
