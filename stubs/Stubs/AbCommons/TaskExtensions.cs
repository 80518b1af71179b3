// Stand-in for the maker's common library (AbCommons): logging the exception of a failed task.
using System.Threading.Tasks;
using AbLog.Commons.Interfaces;

namespace AbCommons.Extensions.System.Threading.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Logs the exception when the task fails, and hands on the task itself.
        /// </summary>
        public static Task LogExceptions(this Task task, IAbLog log)
        {
            task.ContinueWith(t => log?.Error(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            return task;
        }

        public static Task<T> LogExceptions<T>(this Task<T> task, IAbLog log)
        {
            task.ContinueWith(t => log?.Error(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            return task;
        }
    }
}
