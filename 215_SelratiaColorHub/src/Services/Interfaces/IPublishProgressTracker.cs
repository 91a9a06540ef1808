/*
 * Contract that keeps publish progress and cancellation sources for each package id.
 */
namespace Selratia.ColorHub.Services.Interfaces;

using System.Collections.Concurrent;
using Selratia.ColorHub.Utils;

public interface IPublishProgressTracker
{
  void Update(Guid packageId, int percentage, string step);
  void Remove(Guid packageId);
  PublishProgressState Get(Guid packageId);
  /// <summary>
  /// Hands back a CancellationTokenSource for the package.
  /// </summary>
  CancellationTokenSource RegisterCancellation(Guid packageId);
  /// <summary>
  /// Returns a bool as the result of cancelling.
  /// </summary>
  bool Cancel(Guid packageId);
}
