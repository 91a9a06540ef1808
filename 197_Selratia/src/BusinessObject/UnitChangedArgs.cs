/*
 * Carries the new measuring unit to handlers of a unit-change event; the value is fixed at
 * construction.
 */
using System;
using C5.Windows.Utils;

namespace Selratia.BusinessObject 
{
  public class UnitChangedArgs : EventArgs 
  {
    private readonly MeasuringUnit newValue;

    public UnitChangedArgs(MeasuringUnit newValue) 
    {
      this.newValue = newValue;
    }

    public MeasuringUnit NewValue 
    { 
      get{ return newValue;} 
    }
  }
}
