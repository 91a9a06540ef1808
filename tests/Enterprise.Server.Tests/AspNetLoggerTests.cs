/*
 * Checks that a call on AspNetColibriLogger ends up as an ASP.NET Core log entry with the right
 * category, level and text. A ServiceCollection gets a capturing provider and is wrapped by
 * MicrosoftDependencyInjectionContainer. The logger is registered through that container, then
 * resolved from a provider built from the same collection. The entries the provider recorded are
 * then searched for the expected tuples.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.AspNet;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection;
using Xunit;

namespace Enterprise.Server.Tests
{
    /// <summary>AspNetColibriLogger, registered as SubProcessesStartupDiBindings registers it,
    /// writes through ASP.NET Core's logging.</summary>
    public class AspNetLoggerTests
    {
        /// <summary>
        /// Records every entry from every logger it creates. IsEnabled always answers true, so no
        /// level is filtered out before it reaches Lines. Scopes are ignored.
        /// </summary>
        private sealed class CapturingProvider : ILoggerProvider
        {
            public readonly List<(string Category, LogLevel Level, string Message)> Lines = new();
            public ILogger CreateLogger(string categoryName) => new Capturing(this, categoryName);
            public void Dispose() { }

            private sealed class Capturing(CapturingProvider owner, string category) : ILogger
            {
                public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
                public bool IsEnabled(LogLevel logLevel) => true;
                /// <summary>
                /// Applying the formatter stores the final text, so "Job {JobId} done" with 42 is
                /// kept as "Job 42 done".
                /// </summary>
                public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
                    => owner.Lines.Add((category, logLevel, formatter(state, exception)));
            }
        }

        [Fact]
        public void AspNetColibriLogger_WritesThroughAspNetCoreLogging()
        {
            var provider = new CapturingProvider();
            var services = new ServiceCollection();
            services.AddLogging(b => b.AddProvider(provider));
            // The test relies on registrations made through this container landing in services,
            // because the logger is later resolved from services.BuildServiceProvider.
            var container = new MicrosoftDependencyInjectionContainer(services,
                new AspNetColibriLogger(NullLogger<AspNetColibriLogger>.Instance), LifeStyle.Scoped, false);
            container.Register<IColibriLoggerSingleton, AspNetColibriLogger>(LifeStyle.Singleton);

            var logger = services.BuildServiceProvider().GetRequiredService<IColibriLoggerSingleton>();
            logger.InfoFormat("Job {JobId} done", 42);
            logger.Fatal("disk full");

            // The category must be the logger type's full name. InfoFormat must map to Information
            // and Fatal to Critical.
            Assert.Contains((typeof(AspNetColibriLogger).FullName!, LogLevel.Information, "Job 42 done"), provider.Lines);
            Assert.Contains((typeof(AspNetColibriLogger).FullName!, LogLevel.Critical, "disk full"), provider.Lines);
        }
    }
}
