/*
 * Orders samples for sorting. One comparer sorts by creation date. The other sorts by name using
 * ordinal, case-sensitive comparison. Both expect non-null samples.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
  public class SampleDateComparer : IComparer<ISample>
  {
    public int Compare (ISample x, ISample y)
    {
      return x.CreationDate.CompareTo (y.CreationDate);
    }
  }

  public class SampleNameComparer : IComparer<ISample>
  {
    public int Compare (ISample x, ISample y)
    {
      return String.Compare (x.Name, y.Name, StringComparison.Ordinal);
    }
  }
}
