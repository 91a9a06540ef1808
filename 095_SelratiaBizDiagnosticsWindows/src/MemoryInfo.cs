using System;
using System.Diagnostics;
using log4net;

namespace Selratia.Biz.Diagnostics.Windows
{
  public static class MemoryInfo
  {
    /// <summary>
    /// 40,000,000 ticks is 4 seconds.
    /// </summary>
    private const long TicksUntilNextCounterRead = 40000000;
    private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(MemoryInfo));

    public enum MemoryCondition
    {
      Excellent,
      Normal,
      Bad,
      Catastrophic,
      Unknown,
    }

    public delegate void MemoryConditionChangedEventHandler(MemoryCondition newMc);
    public static event MemoryConditionChangedEventHandler MemoryConditionChanged;
    private static readonly bool Is64BitSystem = Environment.Is64BitOperatingSystem;
    private static bool disableFancyMemoryChecks = false;
    /// <summary>
    /// Starts false; set true after the first counter failure and never reset, which switches to
    /// GC-only estimates.
    /// </summary>
    private static bool ownGeneratedException = disableFancyMemoryChecks;
    /// <summary>
    /// Stores usedMemoryMb measured at the last catastrophic pass, used to rate-limit the next one.
    /// </summary>
    private static float usedMemoryAfterLastForcedGc;//don't do 2 ForceGC in special memory critical sections
    private static long timeOfLastForcedGc = 0L;
    private static MemoryCondition lastMemCondition = MemoryCondition.Normal;
    private static MemoryCondition lastMemConditionByTheory = MemoryCondition.Normal;

    private static PerformanceCounter perfCounterAvailableBytes;

    /// <summary>Total amount of used memory by this application in MegaByte.</summary>
    /// <returns>used memory in MB</returns>
    private static float UsedMemoryMb()
    {
      try
      {
        // here values as from "Private Working Set" from explorer (in MB)
        var gcUsedMB = (float) (GC.GetTotalMemory(false) / (1024 * 1024.00));
        //Over time tests indicate, that the GC.GetTotalMemory value typically refers to about 85% of the physically used memory. Therefore we add 20% extra...
        gcUsedMB = 100f + gcUsedMB * 1.2f;

        if (disableFancyMemoryChecks || ownGeneratedException)
          return gcUsedMB;

        // It is possible and not rare that the GC.GetTotalMemory() returns only 10 MB, but there are 16 GB in the workingSet...
        var usedMemoryMb = Process.GetCurrentProcess().PrivateMemorySize64 / 1e6f;
        return gcUsedMB > usedMemoryMb ? gcUsedMB : usedMemoryMb;
      }
      catch (Exception e)
      {
        Log.Debug("!UsedMemoryMB did lead to exception -> stop further reading of memory counters " + e.Message);
        if (Log.IsDebugEnabled)
        {
          Log.Error("UsedMemoryMb Exception: " + e.Message, e);
        }
        if (!ownGeneratedException)
        {
          ownGeneratedException = true;
          Log.Error("UsedMemoryMb Exception -> disable fancy memory checking (ownGeneratedException = true); UsedMemoryMb: " + e.Message);
          Log.Error("UsedMemoryMb Exception", e);
        }
        // A failure forces both remembered conditions to Catastrophic before rethrowing.
        lastMemCondition = MemoryCondition.Catastrophic;
        lastMemConditionByTheory = MemoryCondition.Catastrophic;
        throw;
      }
    }

    /// <summary>Amount of available physical memory on the system in MegaByte.</summary>
    /// <returns>available physical memory in MB</returns>
    private static float FreePhysicalMemoryMb()
    {
      if (disableFancyMemoryChecks)
        return 500.0f;
      if (ownGeneratedException)
        return 0.0f;
      try
      {
        InitCounters();
        // The counter is "Available MBytes", so the value is already in MB.
        return perfCounterAvailableBytes.NextValue();
      }
      catch (Exception e)
      {
        {
          Log.Debug("!FreePhysicalMemoryMb did lead to exception -> stop further reading of memory counters " + e.Message);
          if (Log.IsDebugEnabled)
          {
            Log.Error("Exception FreePhysicalMemoryMb: " + e.Message, e);
          }
          if (!ownGeneratedException)
          {
            ownGeneratedException = true;
            Log.Error("FreePhysicalMemoryMb Exception -> disable fancy memory checking (ownGeneratedException = true); FreePhysicalMemoryMb: " + e.Message);
            Log.Error("FreePhysicalMemoryMb Exception", e);
          }
          lastMemCondition = MemoryCondition.Catastrophic;
          lastMemConditionByTheory = MemoryCondition.Catastrophic;
          // Drops the counter so a broken instance is not reused.
          CloseCounters();
          Log.Debug(e);
        }
      }
      return 0.0f;
    }

    /// <summary>Returns the memory condition.</summary>
    /// <returns>the new (and unchanged) instance of MemoryCondition if the new condition is equals the old one or a new MemoryCondition instance</returns>
    public static MemoryCondition RefreshMemoryCondition()
    {
      return CurrentMemoryCondition(out _, out _, out _);
    }

    /// <summary>
    /// Example on 64-bit: 1500 used and 3000 free gives total 2048, fraction about 0.73, so Bad.
    /// </summary>
    public static MemoryCondition CurrentMemoryCondition(out float usedMemoryMb, out float freePhysicalMemoryMb,
      out float usedMemoryFraction)
    {
      if (disableFancyMemoryChecks)
      {
        usedMemoryMb = UsedMemoryMb();
        freePhysicalMemoryMb = 0.0f;
        usedMemoryFraction = 0.0f;
        return MemoryCondition.Unknown;
      }
      if (ownGeneratedException)
      {
        usedMemoryMb = UsedMemoryMb();
        freePhysicalMemoryMb = 0.0f;
        // Reports a full fraction so callers treat the state as critical although the condition is
        // Unknown.
        usedMemoryFraction = 1.0f;
        return MemoryCondition.Unknown;
      }
      var memCondition = MemoryCondition.Normal;

      usedMemoryMb = UsedMemoryMb();
      freePhysicalMemoryMb = FreePhysicalMemoryMb();
      var usedMemory = usedMemoryMb;
      var freeMem = freePhysicalMemoryMb;

      float totalAvailableMemoryMb = usedMemory + freeMem;
      if (Is64BitSystem)
      {
        // in 64bit process dotnet can internally use ~ 4 GB for the AppDomain
        // we limit our internal memory checkings to 2GB
        const float maxMemMB = 2048.0f;
        if (totalAvailableMemoryMb > maxMemMB)
        {
          if (usedMemory > maxMemMB)
            totalAvailableMemoryMb = Math.Min(totalAvailableMemoryMb, usedMemory + Math.Min(freeMem / 4f, 32f));
          else
            totalAvailableMemoryMb = maxMemMB;
        }
      }
      else
      {
        // in 32 bit process dotnet can only internally (in worst case) use ~ 1 GB for the AppDomain
        // we limit our internal memory checkings to 800MB
        const float maxMemMB = 800.0f;
        if (totalAvailableMemoryMb > maxMemMB)
        {
          if (usedMemory > maxMemMB)
            totalAvailableMemoryMb = Math.Min(totalAvailableMemoryMb, usedMemory + Math.Min(freeMem / 8f, 8f));
          else
            totalAvailableMemoryMb = maxMemMB;
        }
      }

      // Between 0.3 and 0.7 the fraction leaves the condition Normal.
      usedMemoryFraction = usedMemory / totalAvailableMemoryMb;

      if (usedMemoryFraction > 0.7 || usedMemoryFraction < 0.3)
      {
        if (usedMemoryFraction > 0.7)
        {
          //red
          memCondition = usedMemoryFraction > 0.85
            ? MemoryCondition.Catastrophic
            : MemoryCondition.Bad;
        }
        else
        {
          //purple
          memCondition = MemoryCondition.Excellent;
        }
      }


      // Low free memory can only raise the condition, never lower it: under 20 MB Catastrophic,
      // under 300 MB Bad.
      if (freePhysicalMemoryMb < 1000)
      {
        if (freePhysicalMemoryMb < 300)
        {
          if (freePhysicalMemoryMb < 20)
            memCondition = (MemoryCondition) Math.Max((int) memCondition, (int) MemoryCondition.Catastrophic);
          else
            memCondition = (MemoryCondition) Math.Max((int) memCondition, (int) MemoryCondition.Bad);
        }
        else
          memCondition = (MemoryCondition) Math.Max((int) memCondition, (int) MemoryCondition.Normal);
      }

      // The worse of this and the previous raw condition is taken, so one good reading alone does
      // not improve the state.
      var memCondVerz = (MemoryCondition) Math.Max((int) memCondition, (int) lastMemConditionByTheory);
      // Improvement is at most one step per call, e.g. Catastrophic to Bad, then Bad to Normal.
      if ((int) memCondVerz < (int) lastMemCondition - 1)
      {
        // it is not possible to jump back into Excellent or Normal condition, once a bad situation is entered.
        // only slowly going back...
        memCondVerz = lastMemCondition - 1;
      }
      // Stores the raw condition, not the damped one, for the next comparison.
      lastMemConditionByTheory = memCondition;
      if (lastMemCondition != memCondVerz)
      {
        lastMemCondition = memCondVerz;
        Log.Info($"new MemoryCondition: {memCondVerz}");
        try
        {
          MemoryConditionChanged?.Invoke(memCondVerz);
        }
        catch (Exception e)
        {
          // Handler exceptions are logged only, so every caller still gets a result.
          Log.Debug("invoking memoryConditionChanged did lead to exceptions!", e);
        }

        // Also true for Unknown, but this path only produces Excellent to Catastrophic.
        if (memCondVerz >= MemoryCondition.Catastrophic)
        {
          // min recall time of ForceGC few times a bad situation exists...
          long currentTime = DateTime.UtcNow.Ticks;
          // 80,000,000 ticks is 8 seconds, or growth of over 100 MB since the last pass.
          if (currentTime > timeOfLastForcedGc + 80000000L
              || usedMemoryMb > usedMemoryAfterLastForcedGc + 100f)
          {
            Log.Warn("Catastrophic memory condition -> GC.Collect()");
            usedMemoryAfterLastForcedGc = UsedMemoryMb();
            var now = DateTime.UtcNow.Ticks;
            // Sets the last time ahead of now by the time this block took.
            timeOfLastForcedGc = 2L * now - currentTime;
          }
        }
      }
      return memCondVerz;
    }

    private static void InitCounters()
    {
      // Creates the counter once and reuses it; read-only access.
      if (!disableFancyMemoryChecks && perfCounterAvailableBytes == null)
      {
        perfCounterAvailableBytes = new PerformanceCounter("Memory", "Available MBytes", true);
      }
    }

    private static void CloseCounters()
    {
      // Clears the field before closing so a later read creates a fresh counter.
      var help = perfCounterAvailableBytes;
      perfCounterAvailableBytes = null;
      help?.Close();
    }

  }
}
