/*
 * Implements IDispatcher with members that throw NotImplementedException on any call, so no
 * callback is ever run.
 */
using System;
using System.Threading.Tasks;
using Selratia.Framework.Architecture;

namespace Selratia.AspNet {
  public class DummyDispatcher : IDispatcher {

    public void Invoke(Action callback) {
      throw new NotImplementedException();
    }

    public Task BeginInvoke(Action callback) {
      throw new NotImplementedException();
    }
  }
}
