// Stand-in for the UniTask package, not served here: an awaitable wrapper of a Task.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
        private readonly Task _task;
        public UniTask(Task task) => _task = task;
        /// <summary>
        /// This stub gives a Task's awaiter, unlike UniTask, which returns its own UniTask.Awaiter.
        /// </summary>
        public TaskAwaiter GetAwaiter() => (_task ?? Task.CompletedTask).GetAwaiter();
    }
}
