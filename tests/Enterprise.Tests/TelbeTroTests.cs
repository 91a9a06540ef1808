/*
 * Checks that a host command's text ends with four uppercase hex digits equal to the sum of every
 * earlier character's low byte, kept to 16 bits, and that its parameter text ends in the
 * zero-padded value 5.
 */
using System.Linq;
using TelbeTro.Services;
using Xunit;

namespace Enterprise.Tests
{
    public class TelbeTroTests
    {
        [Fact]
        public void HostCommandEndsWithChecksumOfHeaderAndParameter()
        {
            var command = M3ApHostCommandService.DatalogRecordUpload(5);

            var text = command.ToString();
            var body = text.Substring(0, text.Length - 4);
            var sum = body.Sum(c => c & 0xFF) & 0xFFFF;

            Assert.EndsWith("0005", command.Parameter.ToString());
            Assert.Equal(sum.ToString("X4"), text.Substring(text.Length - 4));
        }
    }
}
