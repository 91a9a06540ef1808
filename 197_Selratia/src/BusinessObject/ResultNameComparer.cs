/*
 * Orders results by Name using ordinal, case-sensitive character comparison that does not depend
 * on culture.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
  public class ResultNameComparer : IComparer<IResult>
  {
    public int Compare(IResult x, IResult y)
    {
      return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
    }
  }
}
