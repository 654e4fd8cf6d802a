// Stand-in for the Android platform: Android.Widget (text fields, buttons, images, layouts, lists and adapters, tabs, toasts, remote views).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }
	public enum LayoutRules { AlignParentTop = 10, AlignParentBottom = 12 }

	public class TextView : View
	{
		string _text = "";
		Color _color = Color.White;
		public TextView(Context context) : base(context) { }

		public enum BufferType { Normal = 0, Editable = 2 }

		public virtual string Text { get { return _text; } set { _text = value ?? ""; } }

		public void SetText(string text, BufferType type) { Text = text; }
		public string Hint { get; set; }
		public InputTypes InputType { get; set; }
		public GravityFlags Gravity { get; set; }
		public float TextSize { get; set; }
		/// <summary>
		/// The unit is ignored and the size is kept as given, so TextSize reads back that raw
		/// number; Android converts the size by the unit and gives TextSize in pixels.
		/// </summary>
		public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
		public void SetTextColor(Color color) { _color = color; }
		/// <summary>
		/// Only the list's default color is kept; Android keeps the colors for each state.
		/// </summary>
		public void SetTextColor(ColorStateList colors) { _color = colors.Color; }
		public ColorStateList TextColors { get { return new ColorStateList(_color); } }
		/// <summary>
		/// These three do nothing in this stub, whereas Android changes the font, the font padding
		/// and the minimum height.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style) { }
		public void SetIncludeFontPadding(bool includepad) { }
		public void SetMinHeight(int minHeight) { }
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Clickable = true; }
		public void SetSelection(int index) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
	}

	public class CompoundButton : Button
	{
		public CompoundButton(Context context) : base(context) { }
		public bool Checked { get; set; }

		// A tap toggles the button, then its Click runs.
		public override bool PerformClick()
		{
			Checked = !Checked;
			return base.PerformClick();
		}
	}

	public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }

	// Shows ON or OFF after its state, as Android's ToggleButton does.
	public class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context) : base(context) { }
		public override string Text { get { return Checked ? "ON" : "OFF"; } }
	}

	public class ImageView : View
	{
		internal Color? Filter;
		public ImageView(Context context) : base(context) { }

		public void SetImageResource(int resId) { ImageName = StandIn.Device.Current.Res.Name(resId, "drawable"); }
		public void SetImageDrawable(Drawable drawable) { ImageName = drawable == null ? null : drawable.Name; }
		/// <summary>
		/// The mode is ignored and only the color is kept; Android blends the color by the mode.
		/// </summary>
		public void SetColorFilter(Color color, PorterDuff.Mode mode) { Filter = color; }
		public void ClearColorFilter() { Filter = null; }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public Orientation Orientation { get; set; }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			/// <summary>
			/// Rules are ignored, so children are not placed by them as they are in Android.
			/// </summary>
			public void AddRule(LayoutRules verb) { }
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			/// <summary>
			/// The gravity is dropped here; Android places the child by it.
			/// </summary>
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { }
		}
	}
	public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		/// <summary>
		/// Always returns true and nothing scrolls, whereas Android scrolls and tells whether it
		/// did.
		/// </summary>
		public bool FullScroll(FocusSearchDirection direction) { return true; }
	}

	public interface IListAdapter
	{
		int Count { get; }
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		internal readonly List<ListView> Lists = new List<ListView>();

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual int ViewTypeCount { get { return 1; } }
		public virtual int GetItemViewType(int position) { return 0; }

		// The lists read their rows again at their next layout.
		public void NotifyDataSetChanged() { lock (Lists) foreach (var l in Lists) l.Dirty = true; }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) { return this[position] as Java.Lang.Object; }
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(int position) { Position = position; }
			public int Position { get; private set; }
		}

		public class ItemLongClickEventArgs : ItemClickEventArgs
		{
			public ItemLongClickEventArgs(bool handled, int position) : base(position) { Handled = handled; }
			public bool Handled { get; set; }
		}

		internal void PerformItemClick(int position)
		{
			if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(position));
		}

		internal bool PerformItemLongClick(int position)
		{
			if (ItemLongClick == null) return false;
			var args = new ItemLongClickEventArgs(true, position);
			ItemLongClick(this, args);
			return args.Handled;
		}
	}

	// Its rows are the adapter's views, built at layout; a touch on a row the row does not take itself is an item click.
	public class ListView : AdapterView
	{
		IListAdapter _adapter;
		internal bool Dirty;

		public ListView(Context context) : base(context) { }

		public IListAdapter Adapter
		{
			get { return _adapter; }
			set
			{
				var old = _adapter as BaseAdapter;
				if (old != null) lock (old.Lists) old.Lists.Remove(this);
				_adapter = value;
				var now = value as BaseAdapter;
				if (now != null) lock (now.Lists) now.Lists.Add(this);
				Dirty = true;
			}
		}

		internal void Layout()
		{
			if (!Dirty) return;
			Dirty = false;
			RemoveAllViews();
			if (_adapter == null) return;
			// A view is built for every row at once and convertView is always null; Android builds
			// only the visible rows and hands back views to reuse.
			for (int i = 0; i < _adapter.Count; i++) AddView(_adapter.GetView(i, null, this));
		}

		int RowOf(View v)
		{
			while (v != null && v.ParentGroup != this) v = v.ParentGroup;
			return v == null ? -1 : IndexOfChild(v);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			int position = RowOf(e.Target);
			if (position < 0 || !Enabled) return base.OnTouchEvent(e);
			if (e.Action == MotionEventActions.Down && e.Gesture.Long) e.Gesture.LongClicked = PerformItemLongClick(position);
			if (e.Action == MotionEventActions.Up && !e.Gesture.LongClicked) PerformItemClick(position);
			return true;
		}
	}

	public class TabWidget : LinearLayout
	{
		public TabWidget(Context context) : base(context) { }
		public int TabCount { get { return ChildCount; } }
		public View GetChildTabViewAt(int index) { return GetChildAt(index); }
		public bool StripEnabled { get; set; }
		public void SetLeftStripDrawable(int resId) { }
		public void SetRightStripDrawable(int resId) { }
	}

	// Tabs with an indicator each in the TabWidget; a tab's content is an activity run by the LocalActivityManager.
	public class TabHost : FrameLayout
	{
		readonly List<TabSpec> _tabs = new List<TabSpec>();
		LocalActivityManager _manager;
		FrameLayout _content;
		IOnTabChangeListener _listener;
		int _current = -1;

		public TabHost(Context context) : base(context) { }

		public interface IOnTabChangeListener { void OnTabChanged(string tabId); }

		public TabWidget TabWidget { get; private set; }
		public int CurrentTab { get { return _current; } set { SetCurrentTab(value); } }
		public string CurrentTabTag { get { return _current >= 0 ? _tabs[_current].Tag : null; } }

		public void Setup(LocalActivityManager activityGroup)
		{
			_manager = activityGroup;
			TabWidget = FindViewById<TabWidget>(Android.Resource.Id.Tabs);
			_content = FindViewById<FrameLayout>(Android.Resource.Id.TabContent);
		}

		public TabSpec NewTabSpec(string tag) { return new TabSpec(this, tag); }
		public void SetOnTabChangedListener(IOnTabChangeListener l) { _listener = l; }
		public void SetCurrentTabByTag(string tag) { int i = _tabs.FindIndex(t => t.Tag == tag); if (i >= 0) SetCurrentTab(i); }

		public void AddTab(TabSpec spec)
		{
			int index = _tabs.Count;
			spec.Indicator.Clickable = true;
			spec.Indicator.DefaultClick = () => SetCurrentTab(index);
			TabWidget.AddView(spec.Indicator);
			_tabs.Add(spec);
			if (_current == -1) SetCurrentTab(0);
		}

		void SetCurrentTab(int index)
		{
			if (index < 0 || index >= _tabs.Count || index == _current) return;
			if (_current >= 0) _tabs[_current].ContentView.Visibility = ViewStates.Gone;
			_current = index;
			var spec = _tabs[index];
			spec.ContentView = _manager.StartActivity(spec.Tag, spec.Intent).DecorView;
			if (spec.ContentView.ParentGroup == null) _content.AddView(spec.ContentView);
			spec.ContentView.Visibility = ViewStates.Visible;
			if (_listener != null) _listener.OnTabChanged(spec.Tag);
		}

		public class TabSpec : Java.Lang.Object
		{
			readonly TabHost _host;
			internal View Indicator, ContentView;
			internal Intent Intent;

			internal TabSpec(TabHost host, string tag) { _host = host; Tag = tag; }
			public string Tag { get; private set; }

			// The indicator of a label: an icon and a title as Android's tab indicator layout has them.
			public TabSpec SetIndicator(string label, Drawable icon)
			{
				var indicator = new RelativeLayout(_host.Context);
				indicator.AddView(new ImageView(_host.Context) { Id = Android.Resource.Id.Icon });
				indicator.AddView(new TextView(_host.Context) { Id = Android.Resource.Id.Title, Text = label });
				Indicator = indicator;
				return this;
			}

			public TabSpec SetContent(Intent intent) { Intent = intent; return this; }
		}
	}

	public class Toast : Java.Lang.Object
	{
		readonly string _text;
		Toast(string text) { _text = text; }
		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }
		// The device shows the last toast until the next console command.
		public void Show() { StandIn.Device.Current.Toast = _text; }
	}

	// A widget's views as an app sends them; the device keeps the texts of the last update.
	public class RemoteViews : Java.Lang.Object
	{
		internal readonly List<KeyValuePair<int, string>> Texts = new List<KeyValuePair<int, string>>();
		/// <summary>
		/// Both arguments are ignored, so no layout is loaded as it is in Android.
		/// </summary>
		public RemoteViews(string packageName, int layoutId) { }

		public void SetTextViewText(int viewId, string text)
		{
			Texts.RemoveAll(kv => kv.Key == viewId);
			Texts.Add(new KeyValuePair<int, string>(viewId, text));
		}

	}
}

namespace Android.Appwidget
{
	public class AppWidgetManager : Java.Lang.Object
	{
		public static AppWidgetManager GetInstance(Context context) { return new AppWidgetManager(); }
		public void UpdateAppWidget(ComponentName provider, Android.Widget.RemoteViews views) { StandIn.Device.Current.Widget = views; }
	}

	// Hands the widget update broadcast to OnUpdate.
	public class AppWidgetProvider : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
			// Only the update action reaches OnUpdate, always with the single id 1; Android takes
			// the ids from the broadcast's extras.
			if (intent.Action == "android.appwidget.action.APPWIDGET_UPDATE") OnUpdate(context, AppWidgetManager.GetInstance(context), new[] { 1 });
		}

		public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
	}
}
