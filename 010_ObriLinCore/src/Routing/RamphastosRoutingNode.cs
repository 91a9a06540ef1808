/*
 * Models the active route as a chain of nodes, with one node per view model, running from the root
 * down through each [RamphastosRoutingChild] property. UpdateRoutingNodeFromViewModel rebuilds a
 * node and its descendants from live property values. FindNodeForViewModel walks the chain to the
 * node holding a given view model. GetRoutingUrl joins each node's current sequence with '/' to
 * form the full URL.
 */
using System.Linq;
using System.Text.RegularExpressions;
using ObriLin.Core.AccessCache;
using ObriLin.Core.Conversion;

namespace ObriLin.Core.Routing;

public class RamphastosRoutingNode
{
    public RamphastosRoutingNode? Child { get; internal set; }
    public string RoutingBase { get; internal set; }
    public string RoutingCurrentSequence { get; internal set; }
    public string RoutingSequence { get; internal set; }
    public RamphastosViewModel ViewModel { get; internal set; }

    public string GetRoutingUrl()
    {
        // Example: a node "home" whose child holds "items/7" yields "home/items/7".
        var url = RoutingCurrentSequence;
        for (var currentChild = Child; currentChild is not null; currentChild = currentChild.Child)
        {
            url += $"/{currentChild.RoutingCurrentSequence}";
        }

        return url;
    }

    public RamphastosRoutingNode? FindNodeForViewModel(RamphastosViewModel viewModel)
    {
        if (ViewModel == viewModel)
        {
            return this;
        }

        // Each node has at most one child, so the search descends linearly and returns null once
        // the chain ends without a match.
        if (Child != null)
        {
            return Child.FindNodeForViewModel(viewModel);
        }

        // No attached children. This node is the only node left.
        return null;
    }
        
    /// <summary>
    /// Updates the <see cref="RamphastosRoutingNode"/> as well as its attached children to reflect the given
    /// <paramref name="viewModel"/>.
    /// </summary>
    public void UpdateRoutingNodeFromViewModel(RamphastosViewModel viewModel)
    {
        // Update routing node first
        var attr = viewModel.GetType().GetRoutingAttribute();
        // Without a routing attribute, the node gets empty sequences and drops its child, so the
        // chain ends here.
        if (attr == null)
        {
            ViewModel = viewModel;
            Child = null;
            RoutingBase = "";
            RoutingCurrentSequence = "";
            RoutingSequence = "";
        }
        else
        {
            ViewModel = viewModel;
            // The base is the text before the first '/'. For "items/{Id}" with Id 7, the base is
            // "items" and the loop below builds "items/7".
            var routingBase = attr.RouteSequence.Split('/').FirstOrDefault();
            RoutingBase = routingBase;
            RoutingSequence = attr.RouteSequence;
            RoutingCurrentSequence = routingBase;

            // Append {xyz} tags as well
            foreach (Match match in RoutingExtensions.PropertySetterRegex.Matches(RoutingSequence))
            {
                var propName = match.Groups[1].Value;
                var v = RamphastosConverter.ConvertToString(RamphastosAccessCache.GetValue(viewModel, propName));
                RoutingCurrentSequence += "/" + v;
            }

            // Check for nested child view model
            string? childPropName = RoutingExtensions.ResolveChildRoutePropertyName(viewModel, true);
            var childViewModel = childPropName == null
                ? null
                : RamphastosAccessCache.GetValue<RamphastosViewModel?>(viewModel, childPropName);
            if (childViewModel == null)
            {
                Child = null;
            }
            else
            {
                // There is an attached child view model
                Child = new RamphastosRoutingNode();
                Child.UpdateRoutingNodeFromViewModel(childViewModel);
            }
        }
    }
}
