/*
 * Flattens a tree or forest into one lazy depth-first, pre-order sequence, using an explicit stack
 * instead of recursion. Nothing runs until the result is enumerated, and childSelector is called
 * for each item only after that item has been yielded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework
{
    public static class TraversalExtensions
    {
        public static IEnumerable<T> Traverse<T>(this IEnumerable<T> items,
            Func<T, IEnumerable<T>> childSelector)
        {
            // Stack<T>(items) pushes in enumeration order, so the last root comes out first. For
            // roots [A, B], where A has children [A1, A2], the order is B, A, A2, A1.
            var stack = new Stack<T>(items);
            while (stack.Any())
            {
                var next = stack.Pop();
                yield return next;
                foreach (var child in childSelector(next))
                    stack.Push(child);
            }
        }

        public static IEnumerable<T> Traverse<T>(this IEnumerable<T> items,
            Func<T, IEnumerable<T>> childSelector, int depth)
        {
            // Each entry carries its level, with roots at 0 and children one deeper than their
            // parent.
            var stack = new Stack<Tuple<T, int>>();
            foreach (var item in items)
                stack.Push(new Tuple<T, int>(item, 0));
            while (stack.Any())
            {
                var (item1, item2) = stack.Pop();
                // Only items at level depth or shallower are yielded, and depth -1 yields every
                // level; depth 0 yields only the roots.
                if (item2 <= depth || depth == -1)
                    yield return item1;
                foreach (var child in childSelector(item1))
                    stack.Push(new Tuple<T, int>(child, item2 + 1));
            }
        }
    }
}
