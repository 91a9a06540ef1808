using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObriLin.Core.ApiBridge
{
    /// <summary>
    /// The in-process API server that the embedded browser's requests to "api/..." reach. Controllers
    /// are registered with the attribute converters: a router converter gives a controller's route
    /// from its class attribute, a method converter gives each method's route and request type from
    /// its method attribute. A call is answered by the method registered under its route and request
    /// type; the result becomes the response through the result converter, or as JSON.
    /// </summary>
    public class ApiServer
    {
        private readonly object registrationLock = new object();
        private readonly List<IRouterAttributeConverter> routerConverters = new List<IRouterAttributeConverter>();
        private readonly List<IApiMethodAttributeConverter> methodConverters = new List<IApiMethodAttributeConverter>();
        private readonly Dictionary<string, RegisteredMethod> methods = new Dictionary<string, RegisteredMethod>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Turns method results into responses; without one, results are sent as JSON.
        /// </summary>
        public IApiResultConverter ResultConverter { get; set; }

        public void AddConverter(IRouterAttributeConverter converter)
        {
            lock (registrationLock)
            {
                routerConverters.Add(converter);
            }
        }

        public void AddConverter(IApiMethodAttributeConverter converter)
        {
            lock (registrationLock)
            {
                methodConverters.Add(converter);
            }
        }

        /// <summary>
        /// Registers every public method of the controller that carries an attribute a method
        /// converter knows, under the controller's route joined with the method's route.
        /// </summary>
        public void RegisterController(object controller)
        {
            lock (registrationLock)
            {
                var controllerType = controller.GetType();
                string controllerRoute = "";
                foreach (var converter in routerConverters)
                {
                    var attribute = controllerType.GetCustomAttribute(converter.GetAttributeType(), true);
                    if (attribute != null)
                    {
                        controllerRoute = converter.GetControllerRouteUntyped(attribute, controller);
                        break;
                    }
                }

                foreach (var method in controllerType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    foreach (var converter in methodConverters)
                    {
                        var attribute = method.GetCustomAttribute(converter.GetAttributeType(), true);
                        if (attribute == null)
                            continue;

                        var info = converter.GetApiMethodInfoUntyped(attribute, method);
                        var route = JoinRoute(controllerRoute, info.Route);
                        methods[Key(route, info.RequestType)] = new RegisteredMethod(controller, info);
                    }
                }
            }
        }

        /// <summary>
        /// Drops all registered controllers and converters.
        /// </summary>
        public void ClearRegistrations()
        {
            lock (registrationLock)
            {
                methods.Clear();
                routerConverters.Clear();
                methodConverters.Clear();
                ResultConverter = null;
            }
        }

        /// <summary>
        /// Answers a call when a method is registered under its route (without leading or trailing
        /// slashes, query ignored) and request type. The request body is the method's only argument,
        /// or a JSON array holding one value per argument.
        /// </summary>
        public bool HandleApiCall(string apiCall, RequestType requestType, RequestData requestData, out ApiResponse apiResponse)
        {
            apiResponse = null;
            var route = apiCall?.Split('?')[0].Trim('/') ?? "";

            RegisteredMethod registered;
            lock (registrationLock)
            {
                if (!methods.TryGetValue(Key(route, requestType), out registered))
                    return false;
            }

            var parameters = registered.Info.MethodInfo.GetParameters();
            string[] serializedParameters;
            if (parameters.Length == 0)
            {
                serializedParameters = new string[0];
            }
            else if (parameters.Length == 1)
            {
                serializedParameters = new[] { requestData?.Content };
            }
            else
            {
                var array = requestData?.Content == null ? new JArray() : JArray.Parse(requestData.Content);
                serializedParameters = array.Select(x => x.ToString(Formatting.None)).ToArray();
            }

            var arguments = ConvertParameters(serializedParameters, parameters.Select(x => x.ParameterType).ToArray(),
                (json, type) => JsonConvert.DeserializeObject(json, type));

            object result = registered.Info.MethodInfo.Invoke(registered.Controller, arguments);
            if (result is Task task)
            {
                task.GetAwaiter().GetResult();
                var resultProperty = task.GetType().GetProperty("Result");
                result = task.GetType().IsGenericType ? resultProperty?.GetValue(task) : null;
            }

            apiResponse = ResultConverter != null
                ? ResultConverter.CreateApiResponse(result)
                : new ApiResponse(new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result))), "application/json");
            return true;
        }

        /// <summary>
        /// Turns serialized values into arguments of the given types. A missing value gives the
        /// type's default; a string argument that is not JSON is taken as it is.
        /// </summary>
        public static object[] ConvertParameters(string[] parameters, Type[] parameterTypes, Func<string, Type, object> deserialize)
        {
            parameters ??= new string[0];
            if (parameters.Length != parameterTypes.Length)
            {
                throw new ArgumentException($"Expected {parameterTypes.Length} parameter(s) but got {parameters.Length}.");
            }

            var result = new object[parameterTypes.Length];
            for (int i = 0; i < parameterTypes.Length; i++)
            {
                var type = parameterTypes[i];
                var value = parameters[i];
                if (value == null)
                {
                    result[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
                }
                else if (type == typeof(string) && !value.TrimStart().StartsWith("\""))
                {
                    result[i] = value;
                }
                else
                {
                    result[i] = deserialize(value, type);
                }
            }

            return result;
        }

        private static string JoinRoute(string controllerRoute, string methodRoute)
        {
            var left = (controllerRoute ?? "").Trim('/');
            var right = (methodRoute ?? "").Trim('/');
            if (left.Length == 0) return right;
            if (right.Length == 0) return left;
            return left + "/" + right;
        }

        private static string Key(string route, RequestType requestType) => requestType + " " + route;

        private sealed class RegisteredMethod
        {
            public RegisteredMethod(object controller, ApiMethodInfo info)
            {
                Controller = controller;
                Info = info;
            }

            public object Controller { get; }

            public ApiMethodInfo Info { get; }
        }
    }
}
