/*
 * Declares converters that turn attributes on API methods and controllers into ApiMethodInfo and
 * route strings, a converter from results to ApiResponse, and the set of HTTP request kinds.
 */
using ObriLin.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObriLin.Core.ApiBridge
{
    public interface IApiMethodAttributeConverter
    {
        /// <summary>
        /// Attribute comes untyped; GetAttributeType names the attribute type this converter
        /// handles.
        /// </summary>
        ApiMethodInfo GetApiMethodInfoUntyped(Attribute attribute, MethodInfo methodInfo);
        Type GetAttributeType();
    }

    public interface IApiResultConverter
    {
        ApiResponse CreateApiResponse(object result);
        IList<Type> GetAdditionalTypes();
    }

    public interface IRouterAttributeConverter
    {
        string GetControllerRouteUntyped(Attribute attribute, object controllerInstance);
        Type GetAttributeType();
    }

    public enum RequestType
    {
        /// <summary>
        /// Unknown is the default value, 0, of the enum.
        /// </summary>
        Unknown,
        Get,
        Head,
        Post,
        Put,
        Patch,
        Delete,
        Connect,
        Options,
        Trace
    }

    
}
