// Stand-in for the Android platform: Android.Views (views and their events, windows, layout inflater, touch/key events, gestures, animations).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum SoundEffects { Click = 0 }
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }
	public enum KeyEventActions { Down = 0, Up = 1 }
	public enum FocusSearchDirection { Left = 17, Right = 66 }
	public enum DescendantFocusability { BlockDescendants = 393216 }
	public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }
	public enum OverScrollMode { Never = 2 }
	[Flags] public enum GravityFlags { Top = 48, Right = 5, Center = 17 }
	[Flags] public enum WindowFeatures { NoTitle = 1, LeftIcon = 3, IndeterminateProgress = 5, CustomTitle = 7 }
	[Flags] public enum WindowManagerFlags { KeepScreenOn = 0x80, HardwareAccelerated = 0x1000000 }
	[Flags] public enum SoftInput { StateHidden = 2, StateVisible = 4 }

	public enum Keycode { Back = 4, Enter = 66, Menu = 82 }

	public class InflateException : Exception { public InflateException(string message) : base(message) { } }

	public interface IViewParent { }

	public class View : Java.Lang.Object, IViewParent
	{
		EventHandler _click;
		EventHandler<LongClickEventArgs> _longClick;
		EventHandler<TouchEventArgs> _touch;
		IOnTouchListener _touchListener;
		bool _enabled = true;
		internal ViewGroup ParentGroup;
		internal Window OwnerWindow;     // set on a window's root view
		internal Action DefaultClick;    // what a click does when the app sets no Click of its own
		internal string ImageName;

		public View(Context context) { Context = context; LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent); }

		public Context Context { get; private set; }
		/// <summary>
		/// Defaults to 0 here, where Android's default is View.NO_ID (-1), so FindViewById(0)
		/// matches a view whose id was never set, which Android never returns.
		/// </summary>
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public virtual bool Enabled { get { return _enabled; } set { _enabled = value; } }
		public Java.Lang.Object Tag { get; set; }
		public bool Selected { get; set; }
		public bool Clickable { get; set; }
		public bool LongClickable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public OverScrollMode OverScrollMode { get; set; }
		public Android.Graphics.Drawables.Drawable Background { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent { get { return ParentGroup; } }
		/// <summary>
		/// Always 0 here; Android gives the height from the last layout.
		/// </summary>
		public int Height { get { return 0; } }
		/// <summary>
		/// A new Binder on each call here, where Android gives the window's one token, or null when
		/// the view is not attached.
		/// </summary>
		public IBinder WindowToken { get { return new Binder(); } }

		public event EventHandler Click { add { _click += value; Clickable = true; } remove { _click -= value; } }
		public event EventHandler<LongClickEventArgs> LongClick { add { _longClick += value; LongClickable = true; } remove { _longClick -= value; } }
		public event EventHandler<TouchEventArgs> Touch { add { _touchListener = null; _touch += value; } remove { _touch -= value; } }
		public event EventHandler<KeyEventArgs> KeyPress;
		public void SetOnTouchListener(IOnTouchListener l) { _touch = null; _touchListener = l; }

		public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; private set; }
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
			public bool Handled { get; set; }
			public Keycode KeyCode { get; private set; }
			public KeyEvent Event { get; private set; }
		}

		// View.dispatchTouchEvent: the touch listener first (Xamarin's Touch handlers count as handled unless they say not), then OnTouchEvent.
		internal bool DispatchTouch(MotionEvent e)
		{
			if (Enabled && _touchListener != null && _touchListener.OnTouch(this, e)) return true;
			if (Enabled && _touch != null)
			{
				var args = new TouchEventArgs(true, e);
				_touch(this, args);
				if (args.Handled) return true;
			}
			return OnTouchEvent(e);
		}

		// A clickable view consumes the touch and is clicked when the finger is lifted (not after a handled long click).
		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Clickable && !LongClickable) return false;
			if (!Enabled) return true;
			if (e.Action == MotionEventActions.Down && this is Android.Widget.EditText) RequestFocus();
			if (e.Action == MotionEventActions.Down && e.Gesture.Long && LongClickable) e.Gesture.LongClicked = PerformLongClick();
			if (e.Action == MotionEventActions.Up && !e.Gesture.LongClicked) PerformClick();
			return true;
		}

		public virtual bool PerformClick()
		{
			if (_click != null) { _click(this, EventArgs.Empty); return true; }
			if (DefaultClick != null) { DefaultClick(); return true; }
			return false;
		}

		public bool PerformLongClick()
		{
			if (_longClick == null) return false;
			var args = new LongClickEventArgs(true);
			_longClick(this, args);
			return args.Handled;
		}

		internal bool DispatchKey(KeyEvent e)
		{
			if (KeyPress == null || !Enabled) return false;
			var args = new KeyEventArgs(true, e.KeyCode, e);
			KeyPress(this, args);
			return args.Handled;
		}

		// The view gets the focus of its window, and of the windows holding that one (a tab's activity in its tab screen).
		public bool RequestFocus()
		{
			bool focused = false;
			for (var v = this; v != null; v = v.ParentGroup)
				if (v.OwnerWindow != null) { v.OwnerWindow.Focus = this; focused = true; }
			return focused;
		}

		public virtual View FindViewById(int id) { return Id == id ? this : null; }
		public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

		/// <summary>
		/// Returns true even after the looper stopped and dropped the action, where Android returns
		/// false when the message cannot be queued.
		/// </summary>
		public bool Post(Action action) { StandIn.Device.Current.Ui.Post(action); return true; }

		/// <summary>
		/// These three do nothing here; Android sets the background, sets the padding and plays the
		/// sound.
		/// </summary>
		public void SetBackgroundResource(int resid) { }
		public void SetPadding(int left, int top, int right, int bottom) { }
		public void PlaySoundEffect(SoundEffects soundConstant) { }
	}

	public class ViewGroup : View
	{
		readonly List<View> _children = new List<View>();

		public ViewGroup(Context context) : base(context) { }

		public DescendantFocusability DescendantFocusability { get; set; }
		public virtual int ChildCount { get { return _children.Count; } }
		public virtual View GetChildAt(int index) { return index >= 0 && index < _children.Count ? _children[index] : null; }
		public int IndexOfChild(View child) { return _children.IndexOf(child); }
		internal IEnumerable<View> Children { get { return _children.ToList(); } }

		public void AddView(View child) { AddView(child, -1); }
		public void AddView(View child, LayoutParams lp) { AddView(child, -1, lp); }
		public void AddView(View child, int index, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, index); }

		public void AddView(View child, int index)
		{
			if (child.ParentGroup != null) throw new InvalidOperationException("IllegalStateException: The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.ParentGroup = this;
			_children.Insert(index < 0 ? _children.Count : index, child);
		}

		public void RemoveView(View view) { if (_children.Remove(view)) view.ParentGroup = null; }
		public void RemoveAllViews() { foreach (var c in _children) c.ParentGroup = null; _children.Clear(); }

		public override View FindViewById(int id)
		{
			if (Id == id) return this;
			foreach (var c in _children)
			{
				var v = c.FindViewById(id);
				if (v != null) return v;
			}
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public int LeftMargin { get; set; }
			public int RightMargin { get; set; }
			/// <summary>
			/// Ignores its arguments, so LeftMargin and RightMargin stay unchanged here; Android
			/// sets all four margins.
			/// </summary>
			public void SetMargins(int left, int top, int right, int bottom) { }
		}
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		internal readonly View Target;
		internal readonly TouchGesture Gesture;

		// The events of one touch share it: whether the finger is held long and whether a long click took it.
		internal class TouchGesture { public bool Long, LongClicked; }

		internal MotionEvent(MotionEventActions action, View target, float x, long eventTime, TouchGesture gesture)
		{
			Action = action; Target = target; X = x; EventTime = eventTime; Gesture = gesture;
		}

		public MotionEventActions Action { get; private set; }
		public float X { get; private set; }
		/// <summary>
		/// Always 400 here, wherever the touch is; Android gives the touch's position.
		/// </summary>
		public float Y { get { return 400; } }
		public float GetX() { return X; }
		public float GetY() { return Y; }
		public long EventTime { get; private set; }
	}

	public class KeyEvent : Java.Lang.Object
	{
		internal KeyEvent(long downTime, long eventTime, KeyEventActions action, Keycode code) { DownTime = downTime; EventTime = eventTime; Action = action; KeyCode = code; }

		public KeyEventActions Action { get; private set; }
		public Keycode KeyCode { get; private set; }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public bool IsTracking { get; internal set; }
		public void StartTracking() { IsTracking = true; }
	}

	// An activity's window: the decor holding a custom title and the content; dispatches touches and keys into it.
	public class Window : Java.Lang.Object
	{
		internal readonly Activity Activity;
		internal readonly Android.Widget.LinearLayout Decor;
		readonly Android.Widget.FrameLayout _title, _content;
		internal View Focus;
		View _touchTarget;

		internal Window(Activity activity)
		{
			Activity = activity;
			Decor = new Android.Widget.LinearLayout(activity) { OwnerWindow = this };
			_title = new Android.Widget.FrameLayout(activity) { Visibility = ViewStates.Gone };
			_content = new Android.Widget.FrameLayout(activity);
			Decor.AddView(_title);
			Decor.AddView(_content);
		}

		public View DecorView { get { return Decor; } }

		public void SetFeatureInt(WindowFeatures featureId, int value)
		{
			if (featureId != WindowFeatures.CustomTitle) return;
			_title.RemoveAllViews();
			new LayoutInflater(Activity).Inflate(value, _title);
			_title.Visibility = ViewStates.Visible;
		}

		internal void SetContent(View view)
		{
			_content.RemoveAllViews();
			_content.AddView(view);
			Focus = null;
		}

		/// <summary>
		/// These flag and soft input calls do nothing here, unlike Android, which applies them to
		/// the window.
		/// </summary>
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
		public void AddFlags(WindowManagerFlags flags) { }
		public void SetSoftInputMode(SoftInput mode) { }

		// The focused view, or else the first shown text field, as the window gives focus on start.
		internal View CurrentFocus
		{
			get
			{
				if (Focus != null && StandIn.DeviceConsole.Shown(Focus, Decor)) return Focus;
				return StandIn.DeviceConsole.Walk(Decor).FirstOrDefault(v => v is Android.Widget.EditText && StandIn.DeviceConsole.Shown(v, Decor));
			}
		}

		// The path from a view up to this window's root, or null when the view is not in this window.
		List<View> Chain(View target)
		{
			var chain = new List<View>();
			for (var v = target; v != null; v = v.ParentGroup)
			{
				chain.Add(v);
				if (v == Decor) return chain;
			}
			return null;
		}

		// The window of an activity embedded in this one (a tab's content) that holds the view.
		Window Embedded(List<View> chain)
		{
			for (int i = chain.Count - 2; i >= 0; i--)
				if (chain[i].OwnerWindow != null) return chain[i].OwnerWindow;
			return null;
		}

		internal bool SuperDispatchTouchEvent(MotionEvent e)
		{
			var chain = Chain(e.Target);
			if (chain == null) return false;
			var inner = Embedded(chain);
			if (inner != null) return inner.Activity.DispatchTouchEvent(e);
			if (e.Action == MotionEventActions.Down)
			{
				_touchTarget = chain.FirstOrDefault(v => v.DispatchTouch(e));
				return _touchTarget != null;
			}
			var target = _touchTarget;
			if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel) _touchTarget = null;
			return target != null && target.DispatchTouch(e);
		}

		internal bool SuperDispatchKeyEvent(KeyEvent e)
		{
			var focus = CurrentFocus;
			var chain = focus != null ? Chain(focus) : null;
			var inner = chain != null ? Embedded(chain) : null;
			var group = Activity as ActivityGroup;
			if (inner == null && focus == null && group != null && group.LocalActivityManager.Current != null)
				inner = group.LocalActivityManager.Current.Window;
			if (inner != null) return inner.Activity.DispatchKeyEvent(e);
			return focus != null && focus.DispatchKey(e);
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context _context;
		internal LayoutInflater(Context context) { _context = context; }

		public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = StandIn.Device.Current.Res.Inflate(resource, _context);
			if (root == null || !attachToRoot) return view;
			root.AddView(view);
			return root;
		}
	}

	public interface IWindowManager { Display DefaultDisplay { get; } }

	class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get { return new Display(); } }
	}

	// The display of a portrait phone held upright, unless the console turned it.
	public class Display : Java.Lang.Object
	{
		public SurfaceOrientation Rotation { get { return StandIn.Device.Current.Rotation; } }
	}

	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener _listener;
		MotionEvent _down;

		public GestureDetector(Context context, IOnGestureListener listener) { _listener = listener; }

		public interface IOnGestureListener
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
		{
			public virtual bool OnDown(MotionEvent e) { return false; }
			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
		}

		// A fling when the finger moved fast; an up event is used once.
		public bool OnTouchEvent(MotionEvent e)
		{
			switch (e.Action)
			{
				case MotionEventActions.Down:
					_down = e;
					return _listener.OnDown(e);
				case MotionEventActions.Move:
					return false;
				case MotionEventActions.Up:
					var down = _down;
					_down = null;
					if (down == null) return false;
					float distance = e.X - down.X;
					if (Math.Abs(distance) < 8) return false;
					// The velocity comes only from the X positions and times of the down and up
					// events, in pixels per second: down at X 100 and time 1000, up at X 300 and
					// time 1200, gives 200 * 1000 / 200 = 1000, which is above 50, so OnFling gets
					// 1000 and a Y velocity of 0. Android tracks the moves in between, on both
					// axes, with its own thresholds.
					float velocity = distance * 1000f / Math.Max(1, e.EventTime - down.EventTime);
					return Math.Abs(velocity) > 50 && _listener.OnFling(down, e, velocity, 0);
				default:
					_down = null;
					return false;
			}
		}
	}
}

namespace Android.Views.Animations
{
	public enum Dimension { RelativeToParent = 2 }

	public interface IInterpolator { }
	public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { }

	public class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public IInterpolator Interpolator { get; set; }
	}

	public class TranslateAnimation : Animation
	{
		/// <summary>
		/// Ignores all its arguments, so the animation holds no distances, unlike Android's.
		/// </summary>
		public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue) { }
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0 }
	public enum ShowFlags { Forced = 2 }

	// No soft keyboard on this device: the calls do nothing.
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { return true; }
		public bool ShowSoftInput(View view, ShowFlags flags) { return true; }
	}
}
