using System;

namespace Selratia.Client.MenuCommands
{
    /// <summary>
    /// Marks a method through which a task of the given kind is entered (a command's Execute).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class TaskEntryAttribute : Attribute
    {
        public TaskEntryAttribute(TaskTypes taskType)
        {
            TaskType = taskType;
        }

        /// <summary>The kind of task the method enters.</summary>
        public TaskTypes TaskType { get; }
    }
}
