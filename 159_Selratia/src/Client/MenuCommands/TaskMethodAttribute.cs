using System;

namespace Selratia.Client.MenuCommands
{
    /// <summary>
    /// Marks a method that belongs to a task of the given kind, under the task name given
    /// (e.g. "QCCommand.Execute").
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class TaskMethodAttribute : Attribute
    {
        public TaskMethodAttribute(TaskTypes taskType, string taskName)
        {
            TaskType = taskType;
            TaskName = taskName;
        }

        /// <summary>The kind of task the method belongs to.</summary>
        public TaskTypes TaskType { get; }

        /// <summary>The name of the task the method belongs to.</summary>
        public string TaskName { get; }
    }
}
