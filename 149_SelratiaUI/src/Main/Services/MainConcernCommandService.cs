using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Ui.Interfaces;
using Newtonsoft.Json.Linq;

namespace Selratia.Ui.Main.Services
{
	/// <summary>
	/// Implementation of the Colibri Cross Concern Command API.
	/// </summary>
	/// <remarks>
	/// This service maps Colibri Web commands (by reading the 'command' element) from the Iframe to
	/// a Colibri UI command.
	/// </remarks>
	public class MainConcernCommandService
	{
		private readonly IColibriLoggerSingleton log;
		private readonly Dictionary<string, Delegate> commandMethods = new Dictionary<string, Delegate>();
		private readonly MainConcernCommands mainConcernCommands;

		public MainConcernCommandService(IColibriLoggerSingleton colibriLoggerSingleton, MainConcernCommands mainConcernCommands)
		{
			this.log = colibriLoggerSingleton;
			this.mainConcernCommands = mainConcernCommands;

			// NonPublic is included so private and protected handlers on the commands object are
			// registered too.
			MethodInfo[] methods = mainConcernCommands.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

			foreach (MethodInfo methodInfo in methods)
			{
				CrossConcernCommandAttribute[] attrs = (CrossConcernCommandAttribute[])Attribute.GetCustomAttributes(methodInfo, typeof(CrossConcernCommandAttribute));

				// A method may carry several attributes, which registers it under each name with
				// its own delegate.
				foreach (CrossConcernCommandAttribute crossConcernCommandAttribute in attrs)
				{
					Delegate newMethodDelegate = CreateDelegate(methodInfo, mainConcernCommands);

					if (newMethodDelegate != null)
					{
						// Dictionary.Add throws on a duplicate command name, so two attributed
						// methods sharing a name make construction fail instead of one silently
						// replacing the other.
						this.commandMethods.Add(crossConcernCommandAttribute.CommandName, newMethodDelegate);
					}
					else
					{
						log.ErrorFormat("Could not register CrossConcernCommandMethod {0}. Maybe signature is incompatible.", methodInfo.Name);
					}
				}
			}
		}

		/// <summary>
		/// Builds an Action or Func type matching the method's parameters and return type, for
		/// example (A, B) returning bool gives Func&lt;A, B, bool&gt;. Without a target the method
		/// has to be static.
		/// </summary>
		private static Delegate? CreateDelegate(MethodInfo mi, object? target)
		{
			Check.ArgumentNullCheck(mi, nameof(mi), nameof(CreateDelegate));

			Type? delegateType;
			List<Type> typeArgs = mi.GetParameters().Select(p => p.ParameterType).ToList();

			if (mi.ReturnType == typeof(void))
			{
				delegateType = Expression.GetActionType(typeArgs.ToArray());
			}
			else
			{
				typeArgs.Add(mi.ReturnType);
				delegateType = Expression.GetFuncType(typeArgs.ToArray());
			}

			if (target != null)
			{
				return Delegate.CreateDelegate(delegateType, target, mi);
			}

			return Delegate.CreateDelegate(delegateType, mi);
		}

		/// <summary>
		/// Method to map Colibri Web commands to actual Colibri UI commands.
		/// </summary>
		/// <param name="mainViewModel">The main view model.</param>
		/// <param name="commandId">The command ID received from the Iframe.</param>
		/// <param name="origin">The origin URL of the Iframe.</param>
		/// <param name="commandJson">The command JSON.</param>
		/// <param name="cts">A cancellation token that can be used to indicate that the operation should be cancelled.</param>
		/// <returns>true if the command exists and could be executed. Otherwise false.</returns>
		/// <remarks>In the meanwhile the parameters of the commands are printed to the log in debug mode. If you encounter any
		/// trouble it is recommended to examine the log file to see if the commands and the parameters are properly transmitted
		/// from the Iframe to the Colibri UI.
		/// </remarks>
		public async Task<bool> TryExecuteCommandAsync(IModalStackProviderAndMainViewModel mainViewModel, int commandId, string origin, string commandJson, CancellationToken cts)
		{
			try
			{
				log.DebugFormat("Received command with ID '{0}' and origin '{1}' and JSON '{2}'", commandId, origin, commandJson);

				JObject commandObj = JObject.Parse(commandJson);

				if (!commandObj.TryGetValue("command", out JToken? commandToken))
				{
					log.Debug("Command not recognized.");

					return false;
				}

				if (!commandObj.TryGetValue("parameters", out JToken? parametersToken))
				{
					log.Debug("Command parameters not recognized.");

					return false;
				}

				string? commandName = commandToken.Value<string>();

				// Names are matched with the dictionary's default ordinal, case-sensitive
				// comparison.
				if (commandName == null || !this.commandMethods.TryGetValue(commandName, out Delegate method))
				{
					log.Debug("Command method not recognized.");

					return false;
				}

				// Handlers are invoked as (view model, command id, parameters, token), so the
				// third declared parameter is the typed parameter object the "parameters" JSON is
				// converted into. A handler with fewer than three parameters makes this index
				// throw, which the catch below reports as a failed command.
				object? methodDelegateParameters = parametersToken.ToObject(method.Method.GetParameters()[2].ParameterType);

				// A JSON null for "parameters" converts to null and is treated as an unknown
				// command rather than passed to the handler.
				if (methodDelegateParameters == null)
				{
					log.Debug("No command parameters available.");

					return false;
				}

				// DynamicInvoke wraps exceptions thrown by the handler in
				// TargetInvocationException, so handler failures also arrive at the generic catch
				// below.
				object? result = method.DynamicInvoke(mainViewModel, commandId, methodDelegateParameters, cts);

				if (result == null)
				{
					log.Debug("No method with this name available on view-model.");

					return false;
				}

				// A non-void handler is expected to return Task<bool>; any other return type fails
				// this cast and ends in the catch block, so the command is reported as failed.
				return await (Task<bool>)result;
			}
			catch (Exception e)
			{
				log.Error("Exception will execution cross concern command.", e);

				// The page still gets a reply for its command id, so it is not left waiting after
				// a parse or execution failure.
				mainViewModel.RespondToPostMessageCommand(commandId, "{'message':'could not parse commandObj at all'}");

				return false;
			}
		}

		/// <summary>
		/// Intended to send command only from the shell to a webclient.
		/// </summary>
		/// <remarks>It is not intended to handle commands from the webclient into Colibri.<br/>
		/// For this purpose a similar API is provided by <see href="https://chromedevtools.github.io/devtools-protocol/tot/Runtime/#method-addBinding">https://chromedevtools.github.io/devtools-protocol/tot/Runtime/#method-addBinding</see>
		/// </remarks>
		/// <param name="mainViewModel"></param>
		/// <param name="commandObjJson"></param>
		/// <returns>true if the command could be sent without exceptions.</returns>
		public bool SendCrossConcernMessage(IModalStackProviderAndMainViewModel mainViewModel, string commandObjJson)
		{
			try
			{
				mainViewModel.SendPostMessageCommand(commandObjJson);

				return true;
			}
			catch (Exception e)
			{
				log.Error("Could not send cross concern command.", e);
			}

			return false;
		}

		public string CreateCommandJsonFromParameters<T>(string commandName, T parameters)
		{
			// The null-forgiving operator lets a null parameters value through, and it is
			// serialized as it stands.
			WebCommandDto dto = new WebCommandDto { Command = commandName, Parameters = parameters! };

			return MainConcernCommands.SerializeForUi(dto);
		}

		public class WebCommandDto
		{
			public string Command { get; set; } = null!;
			public object Parameters { get; set; } = null!;
		}
	}
}
