/*
 * Runs a V2 command by reflection: the view model is fetched from the controller by TargetId, the
 * one method matching name and argument count is picked, and the string arguments are converted by
 * ApiServer.ConvertParameters with a JSON deserializer. Each return shape is wrapped so the call
 * yields a Task<object>. The call is scheduled on the given TaskScheduler. When the passed info
 * holds an ExecutionContext, the call runs inside a copy of it and the context is captured again
 * after completion.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObriLin.Core.ApiBridge;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Logging;
using ObriLin.Core.Node;
using ObriLin.Core.Reflection;
using ObriLin.Core.Serialization;
using ObriLin.Core.Threading;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;
using ObriLin.Core.Utils;
using System.Text.RegularExpressions;


namespace ObriLin.Core.Commands;

public static class RamphastosCommandV2Executor
{
    private static readonly IRamphastosLogger Logger;
    static readonly Func<string, Type, object> DeserializeDelegate;

    static RamphastosCommandV2Executor()
    {
        Logger = RamphastosLogging.GetLogger(typeof(RamphastosCommandV2Executor));

        // This one serializer is shared by every call of the delegate; reference loops are skipped
        // instead of failing.
        var serializer = new JsonSerializer() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        DeserializeDelegate =
            (json, type) =>
            {
                // The string goes into a memory stream and is read back through a JsonTextReader;
                // the flush and rewind are needed, or the reader would start at the end and see
                // nothing.
                using (var stream = new MemoryStream())
                {
                    using (var sw = new StreamWriter(stream))
                    {
                        sw.Write(json);
                        sw.Flush();
                        stream.Seek(0, SeekOrigin.Begin);
                        var jtr = new JsonTextReader(new StreamReader(stream));
                        return serializer.Deserialize(jtr, type);
                    }
                }
            };
    }

    public static Task<Task<object>> Execute(IRamphastosController controller, RamphastosCommandV2ExecuteModel commandModel, RamphastosExecutionContextInfo executionContextInfo,
        CancellationToken cancellationToken, TaskScheduler taskScheduler)
    {
        var viewModel = controller.GetViewModel(commandModel.TargetId);
            
        // Only name and argument count are matched; ParameterTypes serve just the error text, so
        // two overloads with the same count give two matches and the throw below.
        var methodInfo = MethodInfoCache.GetCommandApiV2Methods(viewModel.GetType())
            .Where(x => x.GetParameters().Length == commandModel.Parameters.Length &&x.Name == commandModel.MethodName)
            .ToArray();
        if (methodInfo.Length != 1)
        {
            // Only the text before the first comma is shown, so "My.Vm, MyAssembly" prints as
            // "My.Vm".
            var commandType = commandModel.TargetType.Split(',')[0];
            var parameterTypes = string.Join(", ", commandModel.ParameterTypes.Select(x => x.Split(',')[0] ?? ""));
            var methodDefinition = $"{commandType} {commandModel.MethodName}({parameterTypes})";
            var message = $"Could find no or more than one method with the given parameter count. Found {methodInfo.Length} method(s) with definition '{methodDefinition}' for type '{viewModel.GetType().FullName}'.";
            throw new Exception(message);
        }

        var resolvedMethodInfo = methodInfo.First();
        // The types used for conversion come from the resolved method, not from the model.
        var parameterTypeList = new List<Type>();
        var parameterInfoList = resolvedMethodInfo.GetParameters();
        foreach (var parameter in parameterInfoList)
        {
            parameterTypeList.Add(parameter.ParameterType);
        }

        var parameterTypeArray = parameterTypeList.ToArray();
        var realParameters = ApiServer.ConvertParameters(commandModel.Parameters, parameterTypeArray, DeserializeDelegate);

        Func<Task<object>> executionLambda;
        // Each branch only builds a lambda; the method is invoked when the lambda runs on the
        // scheduler.
        if (resolvedMethodInfo.IsAwaitable())
        {
            if (resolvedMethodInfo.ReturnType.IsGenericType)
            {
                // A generic awaitable such as Task<int> is awaited dynamically, so its result is
                // boxed into the object result.
                executionLambda = async () => await (dynamic)resolvedMethodInfo.Invoke(viewModel, realParameters);
            } else if (resolvedMethodInfo.ReturnType == typeof(Task))
            {
                executionLambda = async () =>
                {
                    await (Task)resolvedMethodInfo.Invoke(viewModel, realParameters) ;
                    // A plain Task has no result, so the command result is null.
                    return null;
                };
            }
            else
            {
                // Any other awaitable return value is cast straight to Task<object>.
                executionLambda = () => (Task<object>)resolvedMethodInfo.Invoke(viewModel, realParameters);
            }
        }
        else
        {
            // A synchronous method runs when the lambda is called, and its return value, null for
            // void, becomes a completed task.
            executionLambda = () => Task.FromResult(resolvedMethodInfo.Invoke(viewModel, realParameters));
        }

        // An async lambda makes this Task<Task<object>>: the outer task ends at the first await,
        // and the inner one carries the method result.
        return Task.Factory.StartNew(async () =>
        {
            // The info is the caller's argument; without a stored ExecutionContext the method runs
            // directly and nothing is captured.
            if (executionContextInfo != null && executionContextInfo.ExecutionContext != null)
            {
                return await ExecuteWithExecutionContextCapturing(executionLambda, cancellationToken, taskScheduler, executionContextInfo);
            }
            else
            {
                return await executionLambda();
            }
        }, cancellationToken, TaskCreationOptions.None, taskScheduler);
    }

    /// <summary>
    /// Same context round trip as in RamphastosCommand, except that a failure is not sent to the
    /// health report.
    /// </summary>
    private static Task<object> ExecuteWithExecutionContextCapturing(Func<Task<object>> action, CancellationToken cancellationToken, TaskScheduler taskScheduler,
        RamphastosExecutionContextInfo executionContextInfo)
    {
        Task<object> result = null;

        try
        {
            ExecutionContext.Run(executionContextInfo.ExecutionContext.CreateCopy(), _ =>
            {
                RamphastosExecutionContext.ApplyCultureFromCultureFactoryIfApplicable();
                result = action();
                // A synchronously finished task is captured at once; a pending one gets a
                // continuation that captures after it completes.
                if (result.Status != TaskStatus.RanToCompletion)
                {
                    var asyncFlowControl = ExecutionContext.SuppressFlow();
                    // The task can finish between the two checks; then only a warning is logged
                    // and this run's context is not captured.
                    if (result.Status != TaskStatus.RanToCompletion)
                    {
                        // Registered while flow is suppressed, so the continuation is not given
                        // the current context and captures whatever is current where it runs on
                        // taskScheduler.
                        result.ContinueWith(t => TakeContext(executionContextInfo), cancellationToken, TaskContinuationOptions.None, taskScheduler);
                    }
                    else
                    {
                        Logger.Warn("Could not capture Thread Principal due to fact that task was completed before we could suppress the execution context flow.");
                    }

                    // Flow is restored on the same thread before Run returns.
                    asyncFlowControl.Undo();
                }
                else
                {
                    TakeContext(executionContextInfo);
                }
            }, null);
        }
        catch (Exception e)
        {
            // Failures are logged and rethrown wrapped, with the original as inner exception.
            var ex = "Error while trying to execute command and capturing execution context.";
            Logger.Error(ex, e);
            throw new Exception(ex, e);
        }

        // Returns the method's task; capture for a pending task happens later in its continuation
        // and is not awaited here.
        return result;
    }

    private static void TakeContext(RamphastosExecutionContextInfo executionContextInfo)
    {
        // Stores the current context, principal, culture and UI culture into the shared info for
        // the next command.
        executionContextInfo.ExecutionContext = ExecutionContext.Capture();
        executionContextInfo.UpdateThreadInformation(Thread.CurrentPrincipal, Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentUICulture);
    }
}
