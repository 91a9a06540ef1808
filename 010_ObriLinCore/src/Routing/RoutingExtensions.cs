using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ObriLin.Core.AccessCache;
using ObriLin.Core.Conversion;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Routing;

public static class RoutingExtensions
{
    private static readonly IRamphastosLogger WindowModelLog = RamphastosLogging.GetLogger(typeof(RamphastosWindowModel));
    private static readonly IRamphastosLogger ViewModelLog = RamphastosLogging.GetLogger(typeof(RamphastosViewModel));

    /// <summary>
    /// Captures the property name inside "/{Name}". [A-z] also admits a few punctuation characters
    /// between 'Z' and 'a', and the name needs at least two characters.
    /// </summary>
    internal static readonly Regex PropertySetterRegex = new(@"\/{((?:[A-z])\w+)}");
        
    internal static RamphastosRoutingAttribute? GetRoutingAttribute(this Type type)
    {
        return Attribute.GetCustomAttribute(type, typeof(RamphastosRoutingAttribute)) as RamphastosRoutingAttribute;
    }

    /// <summary>
    /// This method tries to find the child ViewModel property. Depending on the <see cref="returnNullIfNone"/> will
    /// return null or throw an <see cref="InvalidOperationException"/> if no such property could be found.
    /// </summary>
    /// <returns>Returns the name of the matching child ViewModel property.</returns>
    /// <exception cref="InvalidOperationException">The <see cref="viewModel"/> does not contain such a property</exception>
    /// <exception cref="AmbiguousMatchException">The <see cref="viewModel"/> got two or more matching properties</exception>
    internal static string? ResolveChildRoutePropertyName(this RamphastosViewModel viewModel, bool returnNullIfNone = false)
    {
        var properties = viewModel.GetType()
            .GetProperties()
            .Where(prop => Attribute.IsDefined(prop, typeof(RamphastosRoutingChildAttribute)))
            .ToList();

        if (properties.Count == 0)
        {
            // This ViewModel does not have any child instance. Maybe used to display a modal.
            if (returnNullIfNone)
            {
                return null;
            }
            
            throw new InvalidOperationException($"No property with attribute [RamphastosRoutingChild] could be found " +
                                                $"on instance of type '{viewModel.GetType()}' and RamphastosPath " +
                                                $"'{viewModel.RamphastosPath}'!");
        }

        if (properties.Count > 1)
        {
            throw new AmbiguousMatchException($"Attribute [RamphastosRoutingChild] could be found on multiple properties" +
                                              $"on instance of type '{viewModel.GetType()}'. The attribute must only be " +
                                              $"used once!");
        }

        return properties[0].Name;
    }

    internal static void TryDefaultRoute(this RamphastosWindowModel windowModel, Exception e, string route)
    {
        // A potential error within this method is not handled. It will throw up to the caller and thus prevent the whole
        // operation

        var model = windowModel.OnRouteNotFound();
        if (model != null)
        {
            // Use the provided default model to present the user
            windowModel.RootViewModelInternal = model;
            WindowModelLog.Error($"Error while trying to process route ''{route}''. " +
                                     $"Used OnRouteNotFound()", e);
        }
        else
        {
            WindowModelLog.Error($"Error while trying to process route ''{route}''. " +
                                     $"Could not find a default by calling OnRouteNotFound() on current window model " +
                                     $"of type {windowModel.GetType()}", e);

            // Just stop processing
            throw e;
        }
    }

    /// <summary>
    /// This method tries to set all given URL parameters on the target <see cref="viewModel"/>.
    /// After that the last part of the <see cref="route"/> is returned as the new "relative" <see cref="remainingRoute"/>
    /// that should be processed by its child.
    /// </summary>
    /// <exception cref="NullReferenceException">One of the objects in the chain is null, which would prevent from setting the given property.</exception>
    /// <exception cref="Exception">Any other error caused by incompatible types or our expectations</exception>
    internal static void ApplyPropertyChangesAndUpdateRoutingNode(this RamphastosViewModel viewModel, string route,
        string routingSequence, out string remainingRoute, RamphastosRoutingNode routingNode)
    {
        // Find parameter names
        var matches = PropertySetterRegex.Matches(routingSequence);
        IList<string> paramNames = new List<string>(matches.Count);
        foreach (Match m in matches)
        {
            paramNames.Add(m.Groups[1].Value);
        }

        // The split limit keeps everything after the parameters as one final piece. Example: two
        // params and "items/5/7/detail/3" give ["items","5","7","detail/3"].
        var components = route.Split(new[] { '/' }, paramNames.Count + 2);
        // Get additional information for the new nested VM
        if (components.Length > paramNames.Count + 1)
        {
            remainingRoute = components[paramNames.Count + 1];
        }
        else
        {
            remainingRoute = string.Empty;
        }
        
        // Update routing path for new child node
        routingNode.RoutingBase = components[0];
        routingNode.RoutingCurrentSequence = routingNode.RoutingBase;
        routingNode.RoutingSequence = routingSequence;

        if (paramNames.Count > 0)
        {
            try
            {
                // Try to apply given properties to the model
                var index = 1;
                foreach (var propName in paramNames)
                {
                    try
                    {
                        if (index < components.Length)
                        {
                            routingNode.RoutingCurrentSequence += $"/{components[index]}";
                            var propVal = components[index++];
                            var propType = RamphastosAccessCache.GetPropertyType(viewModel, propName);

                            var convertedValue = RamphastosConverter.ConvertFromString(propVal, propType, null);

                            // Only set the changed value once to avoid unnecessary updates
                            if (!Equals(RamphastosAccessCache.GetValue(viewModel, propName), convertedValue))
                            {
                                RamphastosAccessCache.SetValue(viewModel, propName, convertedValue);
                            }
                        }
                        else
                        {
                            // Missing trailing parameters leave the property untouched instead of
                            // failing the route.
                            ViewModelLog.Warn($"Missing route element '{propName}' in route parameters. Will ignore it.");
                        }
                    }
                    catch (NullReferenceException nullExc)
                    {
                        var msg = $"NullReferenceException while trying to set property '{propName}'.";
                        ViewModelLog.Error(msg, nullExc);
                        throw;
                    }
                    catch (Exception exc)
                    {
                        var msg = $"Exception while trying to set property '{propName}'.";
                        ViewModelLog.Error(msg, exc);
                        throw;
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrow with additional information
                throw new Exception("Failed to apply properties from routing URL. property URL or exceptions in" +
                                    " the setter could be problems.", e);
            }
        }
    }

    public static void HandleChangedEventOnPotentialRoutingChild(this RamphastosWindowModel windowModel,
        RamphastosViewModel viewModel, string propertyName, object? value)
    {
        if (windowModel.RoutingNode == null)
        {
            return;
        }
            
        var nodeForViewModel = windowModel.RoutingNode.FindNodeForViewModel(viewModel);
        if (nodeForViewModel == null)
        {
            return;
        }

        // Should only be the case if the changed property is one of the placeholders of this node
        if (!PropertySetterRegex.Matches(nodeForViewModel.RoutingSequence).Cast<Match>().Any(m => m.Groups[1].Value == propertyName))
        {
            return;
        }
            
        var matches = PropertySetterRegex.Matches(nodeForViewModel.RoutingSequence);
        // Count passed to Split: one piece each for the base and the preceding placeholders, plus
        // one for the remainder. Example: changing the second of {A}/{B} gives 3, splitting
        // "base/1/2/x" into ["base","1","2/x"].
        var propIndex = 2; // Due to base("") + routingbase part + 1
        foreach (Match dynamicProp in matches)
        {
            if (dynamicProp.Groups[1].Value == propertyName)
            {
                break;
            }

            propIndex++;
        }

        var currentRoutingComponents = nodeForViewModel.RoutingCurrentSequence.Split(new[] { '/' }, propIndex);
        // The last piece begins with the old value of the changed segment; anything after its
        // first '/' is kept as the remaining route.
        var lastComponents = currentRoutingComponents.GetValue(currentRoutingComponents.Length - 1)!.ToString()!.Split(new[] { '/' }, 2);
        string remainingRoute;
        if (lastComponents.Length == 2)
        {
            remainingRoute = lastComponents[1];
        }
        else
        {
            remainingRoute = string.Empty;
        }

        // Rebuild the route with the new value in place of the changed component
        var reconstructedRoute = currentRoutingComponents[0];
        for (var i = 1; i < currentRoutingComponents.Length - 1; i++)
        {
            reconstructedRoute += "/" + currentRoutingComponents[i];
        }

        // Uses the raw value's ToString, not the converter used when the node was built, and null
        // becomes an empty segment.
        reconstructedRoute += "/" + value;
        if (!string.IsNullOrEmpty(remainingRoute))
        {
            reconstructedRoute += "/" + remainingRoute;
        }

        // Only this node is rewritten; child nodes keep their own sequences and are joined again
        // by GetRoutingUrl.
        nodeForViewModel.RoutingCurrentSequence = reconstructedRoute;
            
        // Now we can update our routing URL
        windowModel.TriggerRoutingUrlChangedEvent();
    }

    public static void UpdateRoutingUrl(this RamphastosWindowModel ramphastosWindowModel)
    {
        HandleViewModelChange(ramphastosWindowModel, null, ramphastosWindowModel.RootViewModel);
    }

    public static void HandleViewModelChange(this RamphastosWindowModel windowModel, RamphastosViewModel? oldViewModel,
        RamphastosViewModel? newViewModel, string? oldRouting = null)
    {
        // If no oldRouting is provided, we consult the passive property
        oldRouting ??= windowModel.RoutingUrl;

        if (windowModel.RoutingNode == null)
        {
            // Unknown View and History model. We recreate it using the provided view model
            if (newViewModel.Root?.RamphastosPath == "root")
            {
                if (newViewModel.Root is RamphastosViewModel root)
                {
                    var routingNode = new RamphastosRoutingNode();
                    routingNode.UpdateRoutingNodeFromViewModel(root);
                    // A root without a routing attribute disables routing and leaves the node
                    // unset, so the next call tries again.
                    if (string.IsNullOrEmpty(routingNode.RoutingSequence))
                    {
                        windowModel.RoutingActive = false;
                        windowModel.RoutingUrl = string.Empty;
                        return;
                    }
                    windowModel.RoutingNode = routingNode;

                    // RoutingUrl is read back after the node is set, so it is expected to reflect
                    // the new node.
                    if (windowModel.RoutingUrl != oldRouting)
                    {
                        windowModel.TriggerRoutingUrlChangedEvent();
                    }
                    windowModel.RoutingActive = true;
                    return;
                }
            }
            
            windowModel.RoutingActive = false;
            windowModel.RoutingUrl = string.Empty;
            return;
        }

        // We had a previous model so we can search for it in our routing graph
        if (oldViewModel != null)
        {
            var currentNode = windowModel.RoutingNode.FindNodeForViewModel(oldViewModel);
            if (currentNode == null)
            {
                // No change necessary. old ViewModel not active in RoutingNode list 
                return;
            }

            // The old view model's subtree is cut before the full rebuild, which then attaches the
            // current child again from the view models.
            currentNode.Child = null;
            windowModel.UpdateRouteNodesFromPassiveChange();

            if (windowModel.RoutingUrl != oldRouting)
            {
                windowModel.TriggerRoutingUrlChangedEvent();
            }
        }
        else
        {
            windowModel.UpdateRouteNodesFromPassiveChange();
            if (windowModel.RoutingUrl != oldRouting)
            {
                windowModel.TriggerRoutingUrlChangedEvent();
            }
        }

        // Called on every change that reaches here, even when the URL did not change.
        windowModel.PushRouteToHistory(windowModel.RoutingUrl);
    }

    /// <summary>
    /// This method will update the previous <see cref="RamphastosWindowModel.RoutingNode"/> to reflect an unknown change
    /// on the <see cref="RamphastosWindowModel.RootViewModel"/>.
    /// </summary>
    internal static void UpdateRouteNodesFromPassiveChange(this RamphastosWindowModel windowModel)
    {
        windowModel.RoutingNode!.UpdateRoutingNodeFromViewModel(windowModel.RootViewModel);
        // Null is assigned after the rebuild, so RoutingUrl is expected to be worked out again
        // from the node on its next read.
        windowModel.RoutingUrl = null;
    }
}
