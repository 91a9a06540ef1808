/*
 * Keeps a process-wide table that maps each window-model type, then each base route address, to a
 * view-model type. The table is filled by scanning types for the routing attribute and is used to
 * turn route strings into a chain of view models. Route is the entry point: the window model may
 * handle the route itself. Otherwise the whole chain is rebuilt from the root or, when the new
 * route shares a leading part with the current one and a routing node exists, unchanged view
 * models are reused and rebuilding starts at the first changed level. Each created child is stored
 * in its parent's child-route property and recorded in a RamphastosRoutingNode. InitRouting must
 * run for a window-model type before its routes resolve.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using ObriLin.Core.AccessCache;
using ObriLin.Core.Checks;
using ObriLin.Core.Configuration;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Logging;
using ObriLin.Core.Properties;
using ObriLin.Core.Reflection;

namespace ObriLin.Core.Routing;

public static class RoutingHandler
{
    private static readonly IRamphastosLogger Log = RamphastosLogging.GetLogger(typeof (RoutingHandler));
    /// <summary>
    /// The outer key is the exact window-model type given to InitRouting, and the inner key is the
    /// first segment of a route sequence. Lookups use windowModel.GetType(), so a subclass of a
    /// registered type has no table of its own.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<string, RoutingInformation>> RoutingLink = new();

    public static void InitRouting<T>(Assembly assembly) where T : RamphastosWindowModel
    {
        InitRouting<T>(assembly.GetTypes());
    }

    public static void InitRouting<T>(Assembly assembly, string nameSpace) where T : RamphastosWindowModel
    {
        InitRouting<T>(GetTypesInNamespace(assembly, nameSpace));
    }

    private static Type[] GetTypesInNamespace(Assembly assembly, string nameSpace)
    {
        // Uses ordinal equality on the whole namespace, so types in nested namespaces are not
        // included.
        return
            assembly.GetTypes()
                .Where(t => String.Equals(t.Namespace, nameSpace, StringComparison.Ordinal))
                .ToArray();
    }

    public static void ClearRouting()
    {
        // After clearing, Route still initializes the window model but returns before routing, and
        // GetActiveRoutes returns null.
        RoutingLink.Clear();
    }

    private static void InitRouting<T>(Type[] types) where T : RamphastosWindowModel
    {
        var applicationModelType = typeof (T);

        Dictionary<string, RoutingInformation> routingLink;

        // Repeated calls for the same window-model type merge into one table instead of replacing
        // it.
        if (!RoutingLink.ContainsKey(applicationModelType))
        {
            // Create a new routing dictionary
            routingLink = new Dictionary<string, RoutingInformation>();
            RoutingLink[applicationModelType] = routingLink;
        }
        else
        {
            // Use the existing routing dictionary
            routingLink = RoutingLink[applicationModelType];
        }

        foreach (var type in types)
        {
            RamphastosRoutingAttribute attribute = type.GetRoutingAttribute();
            if (attribute != null)
            {
                // IsAssignableFrom accepts the view-model base type itself and every subclass.
                if (!typeof (RamphastosViewModel).IsAssignableFrom(type))
                    throw new InvalidAttributeUsageException("Invalid usage of the [BelvanoRouting] attribute on class '" +
                                                             type +
                                                             "'." +
                                                             "The binding must only be used on classed deriving from BelvanoViewModel");

                // For a sequence such as 'a/b/c' the base address is 'a'; it is the key that
                // identifies this route level in the table.
                var baseAddress = attribute.RouteSequence.Split('/').FirstOrDefault();

                if (baseAddress == null)
                    throw new InvalidAttributeUsageException("Invalid usage of the [BelvanoRouting] attribute on class '" +
                                                             type +
                                                             "'." +
                                                             "The routing was null.");

                if (attribute.RouteSequence[0] == '/')
                    throw new InvalidAttributeUsageException("Invalid usage of the[BelvanoRouting] attribute on class '" +
                                                             type +
                                                             "'." +
                                                             "Routing string must not start with a '/' character!");
                if (attribute.RouteSequence[attribute.RouteSequence.Length - 1] == '/')
                    throw new InvalidAttributeUsageException("Invalid usage of the[BelvanoRouting] attribute on class '" +
                                                             type +
                                                             "'." +
                                                             "Routing string must not end with a '/' character!");

                // Registering the same type with the same sequence again does not throw, so
                // scanning an assembly twice is allowed. Any other claim on the same base address
                // throws.
                if (routingLink.ContainsKey(baseAddress))
                {
                    if (!(routingLink[baseAddress].ViewModelType == type
                          && routingLink[baseAddress].RoutingSequence == attribute.RouteSequence))
                        throw new RoutingDuplicateException("The base route '" + baseAddress + "' is already used on type '" +
                                                            routingLink[baseAddress] + "'");
                }
                routingLink[baseAddress] = new RoutingInformation(type, attribute.RouteSequence);
            }
        }
    }

    public static RoutingInformation GetRouteInformation<T>(string baseRoute) where T : RamphastosWindowModel
    {
        return GetRouteInformation(typeof (T), baseRoute);
    }

    private static RoutingInformation GetRouteInformation(Type belvanoApplicationModelType, string baseRoute)
    {
        // Throws RoutingNotInitializedException when the model type has no table, and
        // RouteNotFoundException when the table lacks this base. Route takes the latter as a cue
        // to try the default route.
        EnsureHasRoutingEnabled(belvanoApplicationModelType);

        
        if (!RoutingLink[belvanoApplicationModelType].ContainsKey(baseRoute))
            throw new RouteNotFoundException("No routing registered for base route '" + baseRoute +
                                             "' on application-model type '" + belvanoApplicationModelType +
                                             "'");
        return RoutingLink[belvanoApplicationModelType][baseRoute];
    }

    private static void EnsureHasRoutingEnabled(Type belvanoApplicationModelType)
    {
        if (!IsRoutingEnabled(belvanoApplicationModelType))
            throw new RoutingNotInitializedException("No routing initialized for application model type '" +
                                                     belvanoApplicationModelType + "'");
    }

    private static bool IsRoutingEnabled(Type belvanoApplicationModelType)
    {
        return RoutingLink.ContainsKey(belvanoApplicationModelType);
    }

    public static void Route(RamphastosWindowModel windowModel, string route)
    {
        // Locking on the window model serializes concurrent Route calls for the same model,
        // because RoutingUrl, RoutingNode and the view-model chain are read and replaced below.
        lock (windowModel)
        {
            if (Log.IsDebugEnabled())
                Log.Debug("New route '" + route + "'");

            // Initialization comes before the routing check, so a model without routing is still
            // initialized.
            windowModel.DoInitialize();

            if (!IsRoutingEnabled(windowModel.GetType()))
            {
                if (Log.IsDebugEnabled())
                    Log.Debug($"No routing enabled for given window-model type {windowModel.GetType()}. Stop execution of routing.");
            
                return;
            }
            
            try
            {
                // All leading slashes are removed, so '/a/1' and 'a/1' count as the same route.
                route = route.TrimStart('/');

                EnsureHasRoutingEnabled(windowModel.GetType());

                // Set before the equality check, so it is true even when nothing changes.
                windowModel.RoutingActive = true;

                if (windowModel.RoutingUrl == route)
                {
                    if (Log.IsDebugEnabled())
                        Log.Debug("WindowModel and route argument are the same (" + route +
                                  "). Nothing to do.");
                    
                    return;
                }

                bool routeHandled;
                string resultingRoute;
                try
                {
                    // The window model can take over the route entirely. An exception here is
                    // logged and treated as an unhandled route instead of aborting.
                    windowModel.OnRoute(route, out routeHandled, out resultingRoute);
                }
                catch (Exception e)
                {
                    Log.Error("Error while executing OnRoute() on given ApplicationModel. Route will be considered as unhandled.", e);
                    routeHandled = false;
                    resultingRoute = null;
                }

                if (routeHandled)
                {
                    // Route handled. Great. Tell everyone about it.
                    windowModel.RoutingUrl = resultingRoute;
                    // With no node, the next route cannot take the partially stable path below,
                    // which needs one, and is rebuilt from the application level.
                    windowModel.RoutingNode = null;

                    windowModel.TriggerRoutingUrlChangedEvent();
                    return;
                }

                Log.Debug("WindowModel did not handle the route."); 

                // Apply the partially stable routine if there is already a route *AND* if there is
                // a routing node.
                
                if (!String.IsNullOrEmpty(windowModel.RoutingUrl))
                {
                    // diffIndex is the first differing character. Current 'shop/12' and new
                    // 'shop/13' give 6, so newStable is 'shop/1', cut at the last '/' to 'shop'.
                    // Current 'shop/1/a' and new 'shop/1/b' give 7, so 'shop/1/' is trimmed to
                    // 'shop/1'. A value of 0 means nothing is shared.
                    int diffIndex = DiffersAtIndex(windowModel.RoutingUrl, route);
                    if (diffIndex != 0)
                    {
                        string newStable = route.Substring(0, diffIndex);
                        if (newStable.Last() == '/')
                        {
                            // Will only match at the last position, as we can be sure that we have no "//" in the route. This line shouldn't be necessary at all.
                            newStable = newStable.Trim('/');
                        }
                        else
                        {
                            // A shared part that ends inside a segment is cut back to the last
                            // complete segment. With no '/' it becomes empty, and the route is
                            // rebuilt from the application level.
                            int lastSeparatorIndex = newStable.LastIndexOf('/');
                            if (lastSeparatorIndex != -1)
                            {
                                newStable = newStable.Substring(0, lastSeparatorIndex);
                            }
                            else
                            {
                                newStable = "";
                            }
                            
                        }

                        if (!String.IsNullOrEmpty(newStable))
                        {
                            if (windowModel.RoutingNode != null)
                            {
                                // Starts at the root view model and root routing node and walks
                                // down to the first level whose segments changed.
                                ProcessPartiallyStableRoute(windowModel, windowModel.RootViewModel, route,
                                    newStable, windowModel.RoutingNode);
                                return;
                            }
                        }
                    }
                }

                // Reached when no route was set before, nothing is shared, the shared part holds
                // no complete segment, or no routing node exists.
                ProcessNewApplicationLevelRoute(windowModel, route);
            }
            catch (RouteNotFoundException e)
            {
                try
                {
                    // The window model gets a chance to route elsewhere. If that also fails, the
                    // failure is logged and the original RouteNotFoundException goes to the
                    // caller.
                    windowModel.TryDefaultRoute(e, route);
                }
                catch (Exception defaultException)
                {
                    var message = "Route '" + route +
                                  "' not found. Error while trying to use default route.";
                    Log.Error(message, defaultException);
                    throw e;
                }
            }
            catch (Exception e)
            {
                try
                {
                    // Any other failure, including the wrapped creation errors from
                    // CreateViewModelForRoute, gets the same default-route fallback.
                    windowModel.TryDefaultRoute(e, route);
                }
                catch(Exception defaultException)
                {
                    var message = "Unknown error when trying route '" + route +
                                  "'. Error while trying to use default route.";
                    Log.Error(message, defaultException);
                    throw e;
                }
            }
        }
    }

    private static void ProcessNewApplicationLevelRoute(RamphastosWindowModel windowModel, string route)
    {
        string routingSequence;
        // A null parent makes the window model the resolver. The route is passed by reference
        // because a substituted view model can rewrite its first segment.
        var newViewModel = CreateViewModelForRoute(windowModel, null, ref route, out routingSequence);

        windowModel.RootViewModelInternal = newViewModel;

        // Routing node is only set when we are going to the application-model level
        windowModel.RoutingNode = new RamphastosRoutingNode();
        windowModel.RoutingNode.ViewModel = newViewModel;

        string stableRoutePart;
        // The out value is the part of the route left for deeper levels; when it is empty, the
        // chain ends at the root.
        newViewModel.ApplyPropertyChangesAndUpdateRoutingNode(route, routingSequence, out stableRoutePart, windowModel.RoutingNode);

        if (!String.IsNullOrEmpty(stableRoutePart))
        {
            DoChildRouting(windowModel, windowModel.RootViewModel, stableRoutePart, windowModel.RoutingNode);
        }
    }

    private static void DoChildRouting(RamphastosWindowModel windowModel, RamphastosViewModel viewModel, string route, RamphastosRoutingNode routingNode)
    {
        bool propagateRouting;
        string resultingRoute;

        // When the view model reports that it handles the rest itself, the child node records only
        // the resulting route, with no view model, and the recursion stops.
        viewModel.OnRoute(route, out propagateRouting, out resultingRoute);
        if (propagateRouting)
        {
            routingNode.Child = new RamphastosRoutingNode();
            routingNode.Child.RoutingBase = resultingRoute;
            routingNode.Child.RoutingCurrentSequence = resultingRoute;
            routingNode.Child.ViewModel = null;
            return;
        }
        
        string routingSequence;

        var propertyName = viewModel.ResolveChildRoutePropertyName();

        var newViewModel = CreateViewModelForRoute(windowModel, viewModel, ref route, out routingSequence);

        // The child is written into the parent property named by ResolveChildRoutePropertyName.
        // GetViewModelByRouting and ProcessPartiallyStableRoute read the same property back.
        RamphastosAccessCache.SetValue(viewModel, propertyName, newViewModel);

        // Update the routing node
        routingNode.Child = new RamphastosRoutingNode();
        routingNode.Child.ViewModel = newViewModel;
            
        string stableRoutePart;
        newViewModel.ApplyPropertyChangesAndUpdateRoutingNode(route, routingSequence, out stableRoutePart,
            routingNode.Child);
        if (!String.IsNullOrEmpty(stableRoutePart))
        {
            // Recurses once per route level and ends when a level leaves no remainder or a view
            // model takes over propagation.
            DoChildRouting(windowModel, newViewModel, stableRoutePart, routingNode.Child);
        }
    }

    private static RamphastosViewModel CreateViewModelForRoute(RamphastosWindowModel windowModel, RamphastosViewModel parentViewModel, [NotNull] ref string route, out string routingSequence)
    {
        // Get the next view model type according to route
        var base0Route = route.Split('/');
        var baseRoute = base0Route.FirstOrDefault();

        if (baseRoute == null)
            throw new InvalidOperationException("baseRoute was null");

        RamphastosViewModel newViewModel;
        if (parentViewModel != null)
        {
            try
            {
                newViewModel = parentViewModel.ResolveRoutingChild(baseRoute, base0Route.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                // A failing custom resolver is not fatal; null falls through to creation by the
                // factory.
                Log.Error("Exception while calling ResolveRoutingChild on view-model. Will continue default behaviour.", e);
                newViewModel = null;
            }
        }
        else
        {
            try
            {
                newViewModel = windowModel.ResolveRoutingChild(baseRoute, base0Route.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                Log.Error("Exception while calling ResolveRoutingChild on application-model. Will continue default behaviour.", e);
                newViewModel = null;
            }
        }
        
        // If custom resolver has provided an alternative view model, we need to adjust the route to make it match with the actual new view model.
        if (newViewModel != null)
        {
            var routingAttribute = newViewModel.GetType().GetRoutingAttribute();
            var alternativeBaseRoute = routingAttribute.RouteSequence.Split('/')[0];

            // A resolver may return a view model registered under another base address. It must
            // have as many segments as the route registered for the original base, because that
            // sequence is still returned and used to split the route.
            if (alternativeBaseRoute != baseRoute)
            {
                // Check for type change to evade odd behaviour.
                if (routingAttribute.RouteSequence.Split('/').Length != GetRouteInformation(windowModel.GetType(), baseRoute).RoutingSequence.Split('/').Length)
                {
                    if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.LogError)
                    {
                        Log.Error(
                            "Invalid Route Operation. You are only allowed to provide alternative view-model types with the same number of route parameters. Will trigger default route resolver.");
                        newViewModel = null;
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            "Invalid Route Operation. You are only allowed to provide alternative view-model types with the same number of route parameters. Will trigger default route resolver.");
                    }
                }

                // Regex.Escape makes the base a literal, and the count of 1 replaces only the
                // first match, which is the leading segment: 'a/1' with the alternative 'b'
                // becomes 'b/1'.
                Regex rgx = new Regex(Regex.Escape(baseRoute));
                route = rgx.Replace(route, alternativeBaseRoute, 1);
            }
        }

        // Get the routing information based on the flow route type.
        var routingInformation = GetRouteInformation(windowModel.GetType(), baseRoute);

        // Create a new view model according to route. Or use the provided one of the application model.
        if (newViewModel == null)
        {
            try
            {
                // Runs only when no resolver supplied a view model. The lookup above has already
                // thrown RouteNotFoundException for an unregistered base, and it uses the original
                // base segment even after the route was rewritten.
                newViewModel = RamphastosConfig.Factory.Create(routingInformation.ViewModelType) as RamphastosViewModel;
            }
            catch (MissingMethodException e)
            {
                var message = parentViewModel != null
                    ? "Could not create instance of type'" + routingInformation.ViewModelType +
                      "'. Most probably there is no parameter-less constructor for the given type. In this case you should consider resolving the routing child manually by overriding the ResolveRoutingChild() function on the view-model '" + parentViewModel.RamphastosPath + "' with type " + parentViewModel.GetType() + "."
                    : "Could not create instance of type '" + routingInformation.ViewModelType +
                      "'. Most probably there is no parameter-less constructor for the given type. In this case you should consider resolving the routing child manually by overriding the ResolveRoutingChild() function on the application-model of type '" + windowModel.GetType() + "'.";
                Log.Error(message, e);
                // Creation errors are rethrown as a plain Exception, which the general catch in
                // Route passes to TryDefaultRoute.
                throw new Exception(message, e);
            }
            catch (Exception e)
            {
                var message = "Could not create instance of '" + routingInformation.ViewModelType + "'.";
                Log.Error(message, e);
                throw new Exception(message, e);
            }
        }
        // This sequence tells the caller how many segments this level takes from the route.
        routingSequence = routingInformation.RoutingSequence;
        return newViewModel;
    }

    /// <summary>
    /// Walks down the existing chain one level at a time, comparing the new route with the stable
    /// part taken relative to the current level. At each level it either descends into the existing
    /// child, or applies the new parameters here and rebuilds everything below. Example with levels
    /// 'shop/x' and 'detail/y', route 'shop/1/detail/7' and stable 'shop/1/detail': the first level
    /// matches and descends with 'detail/7' and 'detail'. The child has fewer stable segments than
    /// its two, so it applies 'detail/7' itself.
    /// </summary>
    private static void ProcessPartiallyStableRoute(RamphastosWindowModel windowModel, RamphastosViewModel viewModel, string route,
        string stableRoute, RamphastosRoutingNode routingNode)
    {
        if (Log.IsDebugEnabled())
            Log.Debug(
                string.Format(
                    "We have to iterate from view-model to view-model to find the first 'unstable' view-model. route: '{0}', stableRoute: '{1}'.",
                    route, stableRoute));

        Check.ArgumentNullCheck(routingNode, "routingNode", "ProcessPartiallyStableRoute");

        var oldBase0Route = stableRoute.Split('/');

        // The input route might have more parameters or the same amount of parameters as the partially stable route. Extract the routing route without the parameters.
        var baseRoute = route.Split('/').FirstOrDefault();

        // Uses the first segment of the route, not of the stable part, to find this level's
        // sequence length.
        var routeInformation = GetRouteInformation(windowModel.GetType(), baseRoute);

        var routeExpectedBase0Route = routeInformation.RoutingSequence.Split('/');

        if (oldBase0Route.Length >= routeExpectedBase0Route.Length)
        {
            // Ok, so the partially stable route is as long as the route should be (e.g. route has 2 parameters and 
            // stable route has 2 or more parameters). We now have to do a string compare of the part parts 
            // to find the first character. Go to this view-model (extract type from stable route, extract stable
            // part from route) and do default routing from there. Hihi. Sounds easy, right?

            var base0CompareRoute = route.Split('/');

            // ... so that we can check if it really is a stable route or the route has changed in the middle
            // (For example we only have two different base addresses and their #/base/1/2  #/base/1/2 - #/base/1/3) where we can't gurantee that
            // the remaining part is the stable one)
            bool routeStillStable = true;
            int i = 0;
            // Compares only this level's segments. A difference means this level's parameters
            // changed, so nothing below it can be reused.
            for (; i < routeExpectedBase0Route.Length; i++)
            {
                if (oldBase0Route[i] != base0CompareRoute[i])
                {
                    routeStillStable = false;
                    break;
                }
            }

            if (!routeStillStable)
            {
                // The existing view model is kept, only its parameters and node are updated from
                // the new route, and the children are rebuilt from the remainder.
                viewModel.ApplyPropertyChangesAndUpdateRoutingNode(route, routeInformation.RoutingSequence, out var propagatedRouteFromViewModel, routingNode);

                if (!String.IsNullOrEmpty(propagatedRouteFromViewModel))
                {
                    DoChildRouting(windowModel, viewModel, propagatedRouteFromViewModel, routingNode);
                }
                return;
            }

            // Get the next stable part without the leftovers
            if (oldBase0Route.Length > routeExpectedBase0Route.Length)
            {
                var propertyName = viewModel.ResolveChildRoutePropertyName();

                // Splitting into at most N+1 parts, where N is this level's segment count, leaves
                // the whole remainder for lower levels in the last element.
                base0CompareRoute = route.Split(new char[] { '/' }, routeExpectedBase0Route.Length + 1);
                oldBase0Route = stableRoute.Split(new char[] { '/' }, routeExpectedBase0Route.Length + 1);

                var remainingRoute = base0CompareRoute.Last();

                // Special case: Only one remaining
                if (oldBase0Route.Length == 2 && base0CompareRoute.Length == 2)
                {
                    // For a one-segment level both splits are [base, rest]. When the rests differ,
                    // the children are rebuilt from this view model instead of descending.
                    if (oldBase0Route[1] != base0CompareRoute[1])
                    {
                        DoChildRouting(windowModel, viewModel, remainingRoute, routingNode);
                        return;
                    }
                }

                var newStableRoute = oldBase0Route.Last();

                // Descends through the same child property that DoChildRouting set, together with
                // routingNode.Child.
                var nextViewModel = RamphastosAccessCache.GetValue<RamphastosViewModel>(viewModel, propertyName);

                ProcessPartiallyStableRoute(windowModel, nextViewModel, remainingRoute, newStableRoute, routingNode.Child);
                return;
            }
            else
            {
                // The stable part covers exactly this level, so this view model stays and the rest
                // of the new route is routed from it.
                base0CompareRoute = route.Split(new char[] { '/' }, routeExpectedBase0Route.Length + 1);

                var remainingRoute = base0CompareRoute.Last();
                if (!string.IsNullOrEmpty(remainingRoute))
                {
                    DoChildRouting(windowModel, viewModel, remainingRoute, routingNode);
                    return;
                }
            }
        }
        else if (oldBase0Route.Length >= 1)
        {
            // The stable part ends inside this level's segments, so some parameter changed. The
            // remainder is routed from this level's view model and routing node.
            viewModel.ApplyPropertyChangesAndUpdateRoutingNode(route, routeInformation.RoutingSequence, out var remainingRoute, routingNode);

            if (!String.IsNullOrEmpty(remainingRoute))
            {
                DoChildRouting(windowModel, viewModel, remainingRoute, routingNode);
            }
        }
    }

    /// <summary>
    /// Returns the index of the first differing character, -1 for equal strings, or the shorter
    /// length when one string is a prefix of the other: 'ab' and 'abc' give 2.
    /// </summary>
    private static int DiffersAtIndex(string s1, string s2)
    {
        var index = 0;
        var min = Math.Min(s1.Length, s2.Length);
        while (index < min &&
               s1[index] == s2[index])
        {
            index++;
        }

        if (index == min && s1.Length == s2.Length)
            return -1;

        return index;
    }

    public static RamphastosViewModel GetViewModelByRouting(RamphastosWindowModel windowModel, string route)
    {
        // Starts from the root view model and follows the child-route properties down the chain.
        return GetViewModelByRouting(windowModel, windowModel.RootViewModel, route);
    }

    public static RamphastosViewModel GetViewModelByRouting(RamphastosWindowModel windowModel, RamphastosViewModel viewModel,
        string route)
    {
        var baseRoute = route.Split('/').FirstOrDefault();

        var routingInformation = GetRouteInformation(windowModel.GetType(), baseRoute);
        // The remainder after this level's segments decides whether to stop at this view model or
        // descend.
        var remainingRoute = GetRemainingRoute(routingInformation.RoutingSequence, route);
        if (string.IsNullOrEmpty(remainingRoute))
        {
            // Returns null, not an exception, when the final view model has a different type or a
            // child along the way is missing; an unregistered base still throws from
            // GetRouteInformation.
            if (viewModel.GetType() == routingInformation.ViewModelType)
                return viewModel;
            return null;
        }

        var propertyName = viewModel.ResolveChildRoutePropertyName();
        var newViewModel = RamphastosAccessCache.GetValue<RamphastosViewModel>(viewModel, propertyName);
        if (newViewModel == null)
            return null;

        return GetViewModelByRouting(windowModel, newViewModel, remainingRoute);
    }

    private static string GetRemainingRoute(string routingSequence, string route)
    {
        // Sequence 'a/b' with route 'a/1/c/2' splits into at most three parts, 'a', '1' and 'c/2',
        // and returns 'c/2'. Route 'a/1' leaves no remainder and returns an empty string.
        var base0RoutingSequence = routingSequence.Split('/');
        var base0Route = route.Split(new char[] { '/' }, base0RoutingSequence.Length + 1);

        if (base0Route.Length > base0RoutingSequence.Length)
        {
            return base0Route.Last();
        }

        return string.Empty;
    }

    public static IList<string> GetActiveRoutes()
    {
        // Returns null rather than an empty list when no window-model type is registered. A base
        // address used by several models appears once for each model.
        if (RoutingLink.Count == 0)
            return null;

        IList<string> result = new List<string>();
        foreach (var v in RoutingLink.Values)
        {
            foreach (var singleRoutingDict in v.Keys)
            {
                result.Add(singleRoutingDict);
            }
        }

        return result;
    }
}
