/*
 * Signature for listeners that receive the new level after LoggerHelper.SetLogLevel changes the
 * log4net threshold.
 */
namespace Selratia.Biz.Diagnostics.Windows
{
  public delegate void LogLevelChangedHandler(SelratiaLogLevel newLevel);
}
