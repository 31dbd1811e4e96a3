using System;
using System.Threading.Tasks;

namespace ZenroFen.Model
{
    /// <summary>
    /// Wrapper class to include a Task and a name for that task - typical use case would be something like a 
    /// Func/lambda expression where the name of the task is some representative textual summary of that lambda.
    /// </summary>
    public class NameTaskPair
    {
        /// <summary>
        /// THe representative Task.
        /// </summary>
        public System.Threading.Tasks.Task Task { get; private set; } = null;

        /// <summary>
        /// The representative name for the Task.
        /// </summary>
        public string Name { get; private set; } = null;

        /// <summary>
        /// Pairs the given task with the given name.
        /// </summary>
        /// <param name="task">The task to be named.</param>
        /// <param name="name">The name for the task.</param>
        public NameTaskPair(System.Threading.Tasks.Task task, string name)
        {
            Name = name;
            Task = task;
        }
    }
}
