/*
 * Supplies log4net-backed loggers for dependency injection, picking each logger by the
 * implementation type it is injected into. A type without a usable context falls back to the
 * log4net ILogger type. Loggers are cached per type in one shared static dictionary, so repeated
 * requests reuse the same log4net instance. The normal path wraps that instance with
 * configuration; the testing path wraps it in ColibriLoggerTesting without configuration.
 */
using System;
using System.Collections.Generic;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Root.Extensions;
using Selratia.Services.Logger;
using log4net;
using Microsoft.Extensions.Configuration;

namespace Selratia.Root.Services
{
    public static class ColibriSimpleInjectorLoggerFactory
    {
        private static readonly LockObject                              ReadLockObject  = new LockObject();
        private static readonly LockObject                              WriteLockObject = new LockObject();
        /// <summary>
        /// Cache shared by the normal and testing paths, keyed by the target type; only GetLogger
        /// reads or writes it.
        /// </summary>
        private static readonly Dictionary<Type, ILog>                  Dictionary      = new Dictionary<Type, ILog>();

        public static IColibriLogger GetLogger( DependencyContext context
            , IConfiguration configuration )
        {
            return CreateColibriLogger( context, configuration );
        }

        private static IColibriLogger CreateColibriLogger( DependencyContext context, IConfiguration configuration )
        {
            return CreateColibriLogger( GetType( context ), configuration );
        }

        public static IColibriLogger CreateColibriLogger( Type type, IConfiguration configuration )
        {
            return new ColibriLogger( GetLogger( type ), configuration );
        }

        private static ILog GetLogger( Type type )
        {
            lock( ReadLockObject )
            {
                // The lookup and the add both run under ReadLockObject, so a second caller for the
                // same type waits here and then finds the cached entry.
                if( Dictionary.TryGetValue( type, out var logger ) ) return logger;

                var newLogger = LogManager.GetLogger( type );

                lock( WriteLockObject )
                {
                    try
                    {
                        Dictionary.Add( type, newLogger );
                    }
                    catch( Exception ex )
                    {
                        // If Add throws, for example on a duplicate key, the error goes to the new
                        // logger, which is still returned but not cached.
                        newLogger.Error( ex );
                    }
                }

                return newLogger;
            }
        }

        public static IColibriLogger GetLogTesting( DependencyContext context )
        {
            return CreateColibriLoggerTesting( context );
        }

        public static IColibriLogger GetLogTesting( DependencyContext context, Type type )
        {
            // A null type falls back to choosing the logger from the injection context.
            if( type == null ) return GetLogTesting( context );

            var colibriLoggerTesting = new ColibriLoggerTesting( GetLogger( type ) );
            return colibriLoggerTesting;
        }

        private static IColibriLogger CreateColibriLoggerTesting( DependencyContext context )
        {
            return new ColibriLoggerTesting( GetLogger( GetType( context ) ) );
        }

        private static Type GetType( DependencyContext context )
        {
            // With a null context or no implementation type, every such request shares the single
            // cache entry for log4net.Core.ILogger.
            return context is { ImplementationType: not null }
                ? context.ImplementationType
                : typeof(log4net.Core.ILogger );
        }
    }
}
