/*
 * Collects error and info messages in two thread-safe queues so that a test can later ask whether
 * a message containing a given fragment was logged.
 */
namespace Selratia.Services.Logger;

using System.Collections.Concurrent;
using System.Linq;

public class ColibriTestingLoggerListener
{
	private readonly ConcurrentQueue<string> errorQueue = new ();
	private readonly ConcurrentQueue<string> infoQueue = new ();

	public void Reset()
	{
		this.errorQueue.Clear();
		this.infoQueue.Clear();
	}

	public bool ContainsError(string message)
	{
		// Uses a case-sensitive substring match: ContainsError("timeout") is true for a stored
		// "Connection timeout after 5s".
		return this.errorQueue.Any(i => i.Contains(message));
	}

	public bool ContainsInfo(string message)
	{
		return this.infoQueue.Any(i => i.Contains(message));
	}

	public void AddError(object message)
	{
		// Null messages and messages whose ToString is empty are dropped rather than stored.
		var messageString = message?.ToString() ?? string.Empty;
		if (string.IsNullOrEmpty(messageString))
		{
			return;
		}

		this.errorQueue.Enqueue(messageString);
	}

	public void AddInfo(object message)
	{
		var messageString = message?.ToString() ?? string.Empty;
		if (string.IsNullOrEmpty(messageString))
		{
			return;
		}

		this.infoQueue.Enqueue(messageString);
	}
}
