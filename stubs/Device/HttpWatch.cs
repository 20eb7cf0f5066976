// Device stand-in: Counts the HttpClient requests in flight, from the runtime's "HttpHandlerDiagnosticListener" events.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace DeviceStandIn
{
	static class HttpWatch
	{
		static IDisposable s_subscription;
		static int s_inFlight;
		static long s_lastChange;

		public static void Start() => s_subscription ??= DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
		{
			if (listener.Name == "HttpHandlerDiagnosticListener")
				listener.Subscribe(new Observer<KeyValuePair<string, object>>(OnEvent), (name, request, context) => true);
		}));

		public static bool IsIdleFor(int milliseconds) => Volatile.Read(ref s_inFlight) <= 0 && Environment.TickCount64 - Interlocked.Read(ref s_lastChange) >= milliseconds;

		static void OnEvent(KeyValuePair<string, object> e)
		{
			if (e.Key == "System.Net.Http.HttpRequestOut.Start")
				Interlocked.Increment(ref s_inFlight);
			else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
				Interlocked.Decrement(ref s_inFlight);
			else
				return;
			Interlocked.Exchange(ref s_lastChange, Environment.TickCount64);
		}

		sealed class Observer<T> : IObserver<T>
		{
			readonly Action<T> _next;
			public Observer(Action<T> next) => _next = next;
			public void OnNext(T value) => _next(value);
			public void OnError(Exception error) { }
			public void OnCompleted() { }
		}
	}
}
