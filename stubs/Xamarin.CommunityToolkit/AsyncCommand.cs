// Stand-in for Xamarin.CommunityToolkit.ObjectModel.AsyncCommand: an ICommand that runs a Task, one run at a time if asked.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public abstract class BaseAsyncCommand<TExecute> : ICommand
    {
        private readonly Func<TExecute, Task> _execute;
        private readonly bool _allowsMultipleExecutions;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private int _executionCount;

        protected BaseAsyncCommand(Func<TExecute, Task> execute, bool allowsMultipleExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _allowsMultipleExecutions = allowsMultipleExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool IsExecuting => Volatile.Read(ref _executionCount) > 0;

        /// <summary>
        /// Only the running state counts here; the toolkit's AsyncCommand also takes a canExecute
        /// predicate, which this stub has no parameter for.
        /// </summary>
        public bool CanExecute(object parameter) => _allowsMultipleExecutions || !IsExecuting;

        public void Execute(object parameter) => FireAndForget(RunAsync(ConvertParameter(parameter)));

        public void RaiseCanExecuteChanged()
        {
            if (_context != null && _context != SynchronizationContext.Current)
            {
                _context.Post(_ => CanExecuteChanged?.Invoke(this, EventArgs.Empty), null);
            }
            else
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected abstract TExecute ConvertParameter(object parameter);

        protected async Task RunAsync(TExecute parameter)
        {
            if (Interlocked.Increment(ref _executionCount) == 1 && !_allowsMultipleExecutions)
            {
                RaiseCanExecuteChanged();
            }

            try
            {
                // The delegate may hand back null instead of a task; that counts as done.
                var task = _execute(parameter);
                if (task != null)
                {
                    await task.ConfigureAwait(false);
                }
            }
            finally
            {
                if (Interlocked.Decrement(ref _executionCount) == 0 && !_allowsMultipleExecutions)
                {
                    RaiseCanExecuteChanged();
                }
            }
        }

        // A failure escapes the async void and reaches the thread's context.
        private async void FireAndForget(Task task) => await task.ConfigureAwait(false);
    }

    public class AsyncCommand : BaseAsyncCommand<object>
    {
        /// <summary>
        /// Unlike the toolkit, there are no canExecute, onException or continueOnCapturedContext
        /// arguments.
        /// </summary>
        public AsyncCommand(Func<Task> execute, bool allowsMultipleExecutions = true)
            : base(_ => execute(), allowsMultipleExecutions)
        {
        }

        public Task ExecuteAsync() => RunAsync(null);

        protected override object ConvertParameter(object parameter) => parameter;
    }

    public class AsyncCommand<T> : BaseAsyncCommand<T>
    {
        public AsyncCommand(Func<T, Task> execute, bool allowsMultipleExecutions = true)
            : base(execute, allowsMultipleExecutions)
        {
        }

        public Task ExecuteAsync(T parameter) => RunAsync(parameter);

        protected override T ConvertParameter(object parameter)
        {
            if (parameter is T value)
            {
                return value;
            }

            if (parameter == null)
            {
                return default;
            }

            throw new InvalidCastException($"Command parameter {parameter.GetType()} is not a {typeof(T)}");
        }
    }
}
