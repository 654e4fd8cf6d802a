// Stand-in for the Android platform: the device's UI thread, a looper with a message queue and delayed posts.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace StandIn
{
	public class UiLooper
	{
		class Message { public long Due; public long Seq; public Action Run; public object Token; }

		readonly List<Message> _queue = new List<Message>();
		readonly Thread _thread;
		readonly Action<Exception> _onError;
		readonly Stopwatch _clock = Stopwatch.StartNew();
		long _seq;
		bool _running = true, _busy;

		public UiLooper(Action<Exception> onError)
		{
			_onError = onError;
			_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			_thread.Start();
		}

		public long Now { get { return _clock.ElapsedMilliseconds; } }
		public bool IsUiThread { get { return Thread.CurrentThread == _thread; } }

		public void Post(Action action, long delayMs = 0, object token = null)
		{
			lock (_queue)
			{
				if (!_running) return;
				var m = new Message { Due = Now + Math.Max(0, delayMs), Seq = _seq++, Run = action, Token = token };
				int i = _queue.FindIndex(x => x.Due > m.Due);
				_queue.Insert(i < 0 ? _queue.Count : i, m);
				Monitor.PulseAll(_queue);
			}
		}

		public void RemoveCallbacks(object token)
		{
			lock (_queue) _queue.RemoveAll(m => Equals(m.Token, token));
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

		// Idle: nothing running and nothing due within the window.
		public bool IsIdle(long windowMs)
		{
			lock (_queue) return !_busy && (_queue.Count == 0 || _queue[0].Due > Now + windowMs);
		}

		public void Stop()
		{
			lock (_queue) { _running = false; _queue.Clear(); Monitor.PulseAll(_queue); }
			if (!IsUiThread) _thread.Join(2000);
		}

		void Loop()
		{
			while (true)
			{
				Message m;
				lock (_queue)
				{
					while (true)
					{
						if (!_running) return;
						if (_queue.Count > 0 && _queue[0].Due <= Now) break;
						Monitor.Wait(_queue, _queue.Count == 0 ? 1000 : (int)Math.Max(1, _queue[0].Due - Now));
					}
					m = _queue[0];
					_queue.RemoveAt(0);
					_busy = true;
				}
				try { m.Run(); }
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
