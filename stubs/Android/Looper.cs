// Stand-in for Android's main Looper: one thread that runs posted work in order, with a SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
	public sealed class Looper
	{
		readonly BlockingCollection<(Action Action, bool Background)> _queue = new BlockingCollection<(Action, bool)>();
		readonly Thread _thread;
		int _pending;
		long _lastWork = Environment.TickCount64;

		Looper()
		{
			_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			_thread.Start();
		}

		public static Looper MainLooper { get; private set; }

		public bool IsCurrentThread => Thread.CurrentThread == _thread;

		// Exceptions that escaped posted work: on a phone each would crash the app.
		internal ConcurrentQueue<Exception> Crashes { get; } = new ConcurrentQueue<Exception>();

		/// <summary>
		/// Each call starts a new thread and replaces MainLooper, whereas Android's
		/// prepareMainLooper throws once the main looper is prepared.
		/// </summary>
		internal static Looper PrepareMainLooper() => MainLooper = new Looper();

		// Background work (animation ticks, timer wake-ups, the device's own looks) does not keep the app busy.
		// Returns false once the Looper has quit.
		internal bool Post(Action action, bool background = false)
		{
			if (!background)
				Interlocked.Increment(ref _pending);
			try
			{
				_queue.Add((action, background));
				return true;
			}
			catch (InvalidOperationException)
			{
				if (!background)
					Interlocked.Decrement(ref _pending);
				return false;
			}
		}

		internal Task<T> Run<T>(Func<T> func, bool background = true)
		{
			var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			Post(() =>
			{
				try { done.SetResult(func()); }
				catch (Exception e) { done.SetException(e); }
			}, background);
			return done.Task;
		}

		internal bool IsIdleFor(int milliseconds) => Volatile.Read(ref _pending) == 0 && Environment.TickCount64 - Interlocked.Read(ref _lastWork) >= milliseconds;

		/// <summary>
		/// Work already queued still runs, as with Android's quitSafely; Android's quit drops
		/// pending messages.
		/// </summary>
		internal void Quit() => _queue.CompleteAdding();

		void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
			foreach (var (action, background) in _queue.GetConsumingEnumerable())
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Crashes.Enqueue(e);
				}
				if (!background)
				{
					Interlocked.Exchange(ref _lastWork, Environment.TickCount64);
					Interlocked.Decrement(ref _pending);
				}
			}
		}

		sealed class LooperContext : SynchronizationContext
		{
			readonly Looper _looper;
			public LooperContext(Looper looper) => _looper = looper;

			public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

			public override void Send(SendOrPostCallback d, object state)
			{
				if (_looper.IsCurrentThread)
					d(state);
				else
					_looper.Run(() => { d(state); return true; }, false).GetAwaiter().GetResult();
			}

			public override SynchronizationContext CreateCopy() => this;
		}
	}
}
