/*
 * Checks the dependency-injection layer on both SimpleInjector and the Microsoft container:
 * binding classes register services into an IContainer, a builder or service collection turns them
 * into an object factory, and services are resolved through that factory or the process-wide
 * service locator. Installing the service locator changes global state, so the class is in the
 * xUnit "ServiceLocator" collection, whose tests run one at a time rather than in parallel.
 * WarningCounter is passed as the logger so a test can count the warnings a builder writes.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.Extensions;
using Xunit;

namespace Enterprise.Tests
{
    public interface IGreeter { string Greet(); }

    public class Greeter : IGreeter { public string Greet() => "hello"; }

    public class LoudGreeter : IGreeter { public string Greet() => "HELLO"; }

    /// <summary>
    /// Registers IGreeter as Greeter with the Singleton lifestyle; most tests bind this class and
    /// expect "hello".
    /// </summary>
    public class GreeterBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<IGreeter, Greeter>(LifeStyle.Singleton);
        }
    }

    /// <summary>
    /// Registers with the Session lifestyle, which a container must either map to a lifestyle of
    /// its own or refuse.
    /// </summary>
    public class SessionBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<IGreeter, LoudGreeter>(LifeStyle.Session);
        }
    }

    public class WarningCounter : DummyLogger
    {
        public int Warnings;

        /// <summary>
        /// Only WarnFormat calls are counted; any other logging call goes to DummyLogger's
        /// behaviour unchanged.
        /// </summary>
        public override void WarnFormat(string format, params object[] args) => Warnings++;
    }

    /// <summary>
    /// Binding classes registered as the programs do, through both containers, and resolved
    /// through the object factory and the service locator.
    /// </summary>
    [Collection("ServiceLocator")]
    public class DependencyInjectionTests
    {
        [Fact]
        public void SimpleInjectorBuilderResolvesBindingsThroughTheServiceLocator()
        {
            // Complete installs the built object factory as the service locator, which
            // TryGetServiceLocator then hands back.
            var container = ColibriDependencyInjection.Build(new WarningCounter())
                .UseSimpleInjector()
                .Bind<GreeterBindings>()
                .Complete();

            Assert.True(ColibriDependencyInjection.TryGetServiceLocator(out var locator));
            Assert.Same(container.ObjectFactory, locator);
            Assert.Equal("hello", locator.Create<IGreeter>().Greet());
            // The container also resolves IObjectFactory to the same factory instance that serves
            // as the locator.
            Assert.Same(locator, container.Container.GetInstance<IObjectFactory>());
            // GetBinding answers with the implementation type bound to a service, without creating
            // an instance.
            Assert.Equal(typeof(Greeter), locator.GetBinding(typeof(IGreeter)));
        }

        [Fact]
        public void BindingTheSameClassTwiceWarnsOnce()
        {
            var logger = new WarningCounter();
            // GreeterBindings is bound once by type and once as an instance; the builder counts
            // both as the same class, warns once, and the Greeter registration still resolves.
            var container = ColibriDependencyInjection.Build(logger).UseSimpleInjector()
                .Bind<GreeterBindings>()
                .Bind(new GreeterBindings())
                .Complete();

            Assert.Equal(1, logger.Warnings);
            Assert.Equal("hello", container.ObjectFactory.Create<IGreeter>().Greet());
        }

        [Fact]
        public void SimpleInjectorSessionNeedsASessionLifestyle()
        {
            var builder = ColibriDependencyInjection.Build(new WarningCounter()).UseSimpleInjector();

            // The error comes from Bind itself, at the Session registration, because this builder
            // was given no session lifestyle.
            var error = Assert.Throws<InvalidOperationException>(() => builder.Bind<SessionBindings>());
            Assert.Contains("SessionLifeStyle not defined", error.Message);
        }

        [Fact]
        public void MicrosoftContainerMapsSessionAndLetsTheLastRegistrationWin()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(LifeStyle.Scoped, useAsServiceLocator: false)
                .Add<GreeterBindings>()
                .Add<SessionBindings>();

            // Both binding classes register IGreeter, yet the collection keeps a single
            // descriptor: Session is mapped to the Scoped lifestyle passed to UseSelratiaBindings,
            // and the later LoudGreeter replaces Greeter.
            Assert.Single(services, d => d.ServiceType == typeof(IGreeter));
            Assert.Equal(ServiceLifetime.Scoped, services.Single(d => d.ServiceType == typeof(IGreeter)).Lifetime);
            Assert.Equal("HELLO", collection.ObjectFactory.Create<IGreeter>().Greet());
        }

        [Fact]
        public void MicrosoftContainerRefusesSessionAsTheSessionLifestyle()
        {
            // Session cannot be the lifestyle that Session registrations map to, so the
            // constructor throws.
            Assert.Throws<InvalidOperationException>(() =>
                new MicrosoftDependencyInjectionContainer(new ServiceCollection(), new WarningCounter(), LifeStyle.Session, false));
        }

        [Fact]
        public void LoggersComeFromTheFactorySetOnTheCollection()
        {
            var logger = new WarningCounter();
            // AddLoggers sets a function from type to logger; this one returns the same logger for
            // every type, so CreateLogger must hand back that exact instance.
            var collection = new ServiceCollection().UseSelratiaBindings(LifeStyle.Scoped, useAsServiceLocator: false)
                .AddLoggers(type => logger);

            Assert.Same(logger, collection.ObjectFactory.CreateLogger(typeof(Greeter)));
        }

        /// <summary>A factory made from a built provider (a scope's) still answers which type a service is bound to.</summary>
        [Fact]
        public void FactoryBuiltFromAProviderReturnsTheBinding()
        {
            var services = new ServiceCollection();
            services.AddTransient<IGreeter, Greeter>();
            // The factory is built from a finished provider rather than from a service collection
            // and still answers GetBinding.
            var factory = new MicrosoftDependencyInjectionObjectFactory(services.BuildServiceProvider());

            Assert.Equal(typeof(Greeter), factory.GetBinding(typeof(IGreeter)));
        }
    }
}
