// Stand-in for the Android platform: the device's UI thread, a looper with a message queue.
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandIn
{
	public class UiLooper
	{
		readonly Queue<Action> _queue = new Queue<Action>();
		readonly Thread _thread;
		readonly Action<Exception> _onError;
		bool _running = true, _busy;

		public UiLooper(Action<Exception> onError)
		{
			_onError = onError;
			_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			_thread.Start();
		}

		public bool IsUiThread { get { return Thread.CurrentThread == _thread; } }

		public void Post(Action action)
		{
			lock (_queue)
			{
				if (!_running) return;
				_queue.Enqueue(action);
				Monitor.PulseAll(_queue);
			}
		}

		// Runs the action on the UI thread and waits for it; false when the UI thread stayed busy.
		public bool Invoke(Action action, int timeoutMs)
		{
			if (IsUiThread) { action(); return true; }
			var done = new ManualResetEvent(false);
			Exception error = null;
			Post(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
			if (!done.WaitOne(timeoutMs)) return false;
			if (error != null) throw new TargetException(error);
			return true;
		}

		public bool IsIdle { get { lock (_queue) return !_busy && _queue.Count == 0; } }

		public void Stop()
		{
			lock (_queue) { _running = false; _queue.Clear(); Monitor.PulseAll(_queue); }
			if (!IsUiThread) _thread.Join(2000);
		}

		void Loop()
		{
			while (true)
			{
				Action action;
				lock (_queue)
				{
					while (_running && _queue.Count == 0) Monitor.Wait(_queue);
					if (!_running) return;
					action = _queue.Dequeue();
					_busy = true;
				}
				try { action(); }
				catch (Exception e) { _onError(e); }
				finally { lock (_queue) _busy = false; }
			}
		}

		// An exception of the app's code carried back to the thread that invoked it.
		public class TargetException : Exception
		{
			public TargetException(Exception inner) : base(inner.Message, inner) { }
		}
	}
}
