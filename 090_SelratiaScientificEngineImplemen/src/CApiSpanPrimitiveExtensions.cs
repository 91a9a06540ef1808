/*
 * Fills spans from managed arrays and GUID lists by pinning data through a shared PinManager, so
 * each address stays valid only until that manager is disposed. GUID lists become spans of
 * addresses to pinned UTF-8 strings, and nested lists become a pinned array of such spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class CApiSpanPrimitiveExtensions
{
    public static void SetFromDto(this ref CApiSpan<int> span,int[] numbers,PinManager pinManager)
    {
        // A null array gives count 0, and PinArray returns a zero address for it.
        span.count = (uint)(numbers?.Length ?? 0);
        span.data = pinManager.PinArray(numbers);
    }
    public static void SetFromDto(this ref CApiSpan<double> span,double[] numbers,PinManager pinManager)
    {
        span.count = (uint)(numbers?.Length ?? 0);
        span.data = pinManager.PinArray(numbers);
    }
    public static void SetFromDto(this ref CApiSpan<nuint> span,List<Guid> guids,PinManager pinManager)
    {
        span.count = (uint)(guids?.Count ?? 0);
        span.data = pinManager.PinArray(guids?.Select(pinManager.Marshal).ToArray());
    }
    public static void SetFromDto(this ref CApiSpan<CApiSpan<nuint>> span,List<List<Guid>> guids,PinManager pinManager)
    {
        if(guids == null)
        {
            span.count = 0;
            span.data = nuint.Zero;
            return;
        }
        var helpersList = new CApiSpan<nuint>[guids.Count];
        for(var i = 0;i < helpersList.Length;i++)
        {
            // Inner spans pin into the same manager.
            helpersList[i].SetFromDto(guids.ElementAt(i),pinManager);
        }
        span.count = (uint)helpersList.Length;
        span.data = pinManager.PinArray(helpersList);
    }
}
