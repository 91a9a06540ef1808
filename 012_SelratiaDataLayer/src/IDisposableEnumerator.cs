using System;
using System.Collections;

namespace Selratia.DataLayer
{
    /// <summary>
    /// An enumerator that is also disposed at the end of a using block (SampleDO).
    /// </summary>
    public interface IDisposableEnumerator : IEnumerator, IDisposable
    {
    }
}
