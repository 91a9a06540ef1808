/*
 * Extension methods that cast a controller or a session container to its internal interface. A
 * failed cast is logged as an error and throws.
 */
using System;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Web.Session;

namespace ObriLin.Web
{
    static class InstanceConvertor
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(InstanceConvertor));

        /// <summary>
        /// A null controller also fails the cast, so it gets the same logged error and exception as
        /// a wrong type.
        /// </summary>
        internal static IRemoteControllerInternal EnsureIsRemoteController(this IRamphastosController controller)
        {
            var remoteController = controller as IRemoteControllerInternal;
            if (remoteController == null)
            {
                Logger.Error("Fatal error! Controller was not of type RemoteController.");
                throw new Exception("Fatal error! Controller was not of type RemoteController.");
            }
            return remoteController;
        }


        /// <summary>
        /// A null container also fails the cast and throws in the same way. The messages say
        /// "Controller" here too.
        /// </summary>
        internal static ISessionContainerInternal EnsureIsSessionContainerInternal(this ISessionContainer container)
        {
            var internalContainer = container as ISessionContainerInternal;
            if (internalContainer == null)
            {
                Logger.Error("Fatal error! Controller was not of type ISessionContainerInternal.");
                throw new Exception("Fatal error! Controller was not of type ISessionContainerInternal.");
            }
            return internalContainer;
        }
    }    
}
