using System;
using System.IO;
using Microsoft.Extensions.Configuration;
using Selratia.Services.Logger;
using Xunit;
using System.Text;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Services.StringUtils;

namespace Enterprise.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void ColibriLoggerWritesTheLineToTheFileItsLog4NetConfigurationNames()
        {
            // No log4net section and no Log4NetConfig setting: ColibriLogger falls back to the
            // configuration embedded in the services module, which writes to the LogPath property.
            var logPath = Path.Combine(Path.GetTempPath(), "colibri_log_" + Guid.NewGuid().ToString("N") + ".txt");
            log4net.GlobalContext.Properties["LogPath"] = logPath;
            var logger = new ColibriLogger(new ConfigurationBuilder().Build());
            var line = "services test line " + Guid.NewGuid().ToString("N");

            logger.Info(line);

            // log4net is configured once per process: by this logger, or by a ColibriLogger an
            // earlier test's container made. Either way the line goes to the file appender it set up.
            var file = log4net.LogManager.GetRepository(typeof(ColibriLogger).Assembly).GetAppenders()
                .OfType<log4net.Appender.FileAppender>().Single().File;
            string content;
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
            {
                content = reader.ReadToEnd();
            }
            Assert.Contains("INFO", content);
            Assert.Contains(line, content);
        }

        [Fact]
        public void ReplaceIfLessResolvesTwoTagsInOneName()
        {
            var service = new PathBuilderService(null, null, null, null);
            var labCh = new ColorCoordLabCh(42, 0, 0, 0, 0);
            var name = new StringBuilder("<If-Less(L;50;dark;light)>_x_<If-Less(L;10;deep;pale)>");

            // As the standard and job path builders call it: the first tag left, until none is.
            while (name.ToString().IndexOf("<If-Less(", StringComparison.Ordinal) != -1)
                name = service.ReplaceIfLess(name, name.ToString().IndexOf("<If-Less(", StringComparison.Ordinal), labCh);

            Assert.Equal("dark_x_pale", name.ToString());
        }
    }
}
