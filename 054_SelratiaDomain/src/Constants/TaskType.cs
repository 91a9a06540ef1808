/*
 * Pairs the remote and local task kinds with localized labels and turns a possibly missing enum
 * value back into an instance.
 */
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class TaskType
{
	private static readonly Dictionary<TaskTypeEnum, TaskType> Dictionary = new Dictionary<TaskTypeEnum, TaskType>();

	public static readonly TaskType Remote = new TaskType(TaskTypeEnum.Remote, () => LiteralsResx.Remote);
	public static readonly TaskType Local = new TaskType(TaskTypeEnum.Local, () => LiteralsResx.Local);

	public TaskTypeEnum Enum { get; }
	private System.Func<string> DisplayStringDelegate { get; }
	public string DisplayString => DisplayStringDelegate.Invoke();

	private TaskType(TaskTypeEnum taskTypeEnum, System.Func<string> displayStringDelegate)
	{
		Enum = taskTypeEnum;
		DisplayStringDelegate = displayStringDelegate;
		Dictionary.Add(Enum, this);
	}

	/// <summary>
	/// Null and unregistered values both map to Remote, so the result is never null.
	/// </summary>
	public static TaskType FromEnum(TaskTypeEnum? taskTypeEnum)
	{
		if (!taskTypeEnum.HasValue)
		{
			return Remote;
		}
		if (!Dictionary.TryGetValue(taskTypeEnum.Value, out var foundEnum))
		{
			return Remote;
		}

		return foundEnum;
	}

	public enum TaskTypeEnum
	{
		Remote = 0,
		Local = 1
	}
}
