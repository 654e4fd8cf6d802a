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
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }
	public enum LayoutRules { AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13 }

	public class TextView : View
	{
		string _text = "";
		Color _color = Color.White;
		public TextView(Context context) : base(context) { }

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		public virtual string Text
		{
			get { return _text; }
			set
			{
				int before = _text.Length;
				_text = value ?? "";
				if (TextChanged != null) TextChanged(this, new TextChangedEventArgs(_text, 0, before, _text.Length));
				if (AfterTextChanged != null) AfterTextChanged(this, new AfterTextChangedEventArgs());
			}
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public void SetText(string text, BufferType type) { Text = text; }
		public string Hint { get; set; }
		public InputTypes InputType { get; set; }
		public GravityFlags Gravity { get; set; }
		public float TextSize { get; set; }
		public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
		public void SetTextColor(Color color) { _color = color; }
		public void SetTextColor(ColorStateList colors) { _color = colors.Color; }
		public ColorStateList TextColors { get { return new ColorStateList(_color); } }
		public void SetTypeface(Typeface tf, TypefaceStyle style) { }
		public void SetIncludeFontPadding(bool includepad) { }
		public void SetMinHeight(int minHeight) { }
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Clickable = true; Focusable = FocusableInTouchMode = true; }
		public void SetSelection(int index) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
	}

	public class CompoundButton : Button
	{
		bool _checked;
		public CompoundButton(Context context) : base(context) { }

		public virtual bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value) return;
				_checked = value;
				if (CheckedChange != null) CheckedChange(this, new CheckedChangeEventArgs(value));
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public void Toggle() { Checked = !Checked; }

		// A tap toggles the button, then its Click runs.
		public override bool PerformClick()
		{
			Toggle();
			return base.PerformClick();
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; private set; }
		}
	}

	public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }

	// Shows TextOn or TextOff after its state, as Android's ToggleButton and Switch do.
	public class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context) : base(context) { TextOn = "ON"; TextOff = "OFF"; }
		public string TextOn { get; set; }
		public string TextOff { get; set; }
		public override string Text { get { return Checked ? TextOn : TextOff; } set { base.Text = value; } }
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { TextOn = "ON"; TextOff = "OFF"; }
		public string TextOn { get; set; }
		public string TextOff { get; set; }
	}

	public class ImageView : View
	{
		internal Color? Filter;
		public ImageView(Context context) : base(context) { }

		public void SetImageResource(int resId) { ImageName = StandIn.Device.Current.Res.Name(resId, "drawable"); }
		public void SetImageDrawable(Drawable drawable) { ImageName = drawable == null ? null : drawable.Name; }
		public void SetColorFilter(Color color, PorterDuff.Mode mode) { Filter = color; }
		public void ClearColorFilter() { Filter = null; }
	}

	public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { Clickable = true; } }

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public bool Indeterminate { get; set; }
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
			public void AddRule(LayoutRules verb) { }
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public GravityFlags Gravity { get; set; }
		}
	}
	public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public bool FullScroll(FocusSearchDirection direction) { return true; }
	}

	public interface IListAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
		int GetItemViewType(int position);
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
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemLongClickEventArgs : ItemClickEventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null) return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		internal bool PerformItemLongClick(View view, int position, long id)
		{
			if (ItemLongClick == null) return false;
			var args = new ItemLongClickEventArgs(true, this, view, position, id);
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
			for (int i = 0; i < _adapter.Count; i++) base.AddView(_adapter.GetView(i, null, this), -1);
		}

		public override void AddView(View child, int index) { throw new NotSupportedException("addView(View) is not supported in AdapterView"); }

		int RowOf(View v)
		{
			while (v != null && v.ParentGroup != this) v = v.ParentGroup;
			return v == null ? -1 : IndexOfChild(v);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			int position = RowOf(e.Target);
			if (position < 0 || !Enabled) return base.OnTouchEvent(e);
			var row = GetChildAt(position);
			if (e.Action == MotionEventActions.Down && e.Gesture.Long)
				e.Gesture.LongClicked = PerformItemLongClick(row, position, _adapter.GetItemId(position));
			if (e.Action == MotionEventActions.Up && !e.Gesture.LongClicked)
				PerformItemClick(row, position, _adapter.GetItemId(position));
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
		public FrameLayout TabContentView { get { return _content; } }
		public int CurrentTab { get { return _current; } set { SetCurrentTab(value); } }
		public string CurrentTabTag { get { return _current >= 0 ? _tabs[_current].Tag : null; } }
		public View CurrentTabView { get { return _current >= 0 ? TabWidget.GetChildAt(_current) : null; } }

		public void Setup(LocalActivityManager activityGroup)
		{
			_manager = activityGroup;
			TabWidget = FindViewById<TabWidget>(Android.Resource.Id.Tabs);
			_content = FindViewById<FrameLayout>(Android.Resource.Id.TabContent);
			if (TabWidget == null || _content == null)
				throw new Exception("RuntimeException: Your TabHost must have a TabWidget whose id attribute is 'android.R.id.tabs' and a FrameLayout with id 'android.R.id.tabcontent'");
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
			if (_current >= 0)
			{
				TabWidget.GetChildAt(_current).Selected = false;
				if (_tabs[_current].ContentView != null) _tabs[_current].ContentView.Visibility = ViewStates.Gone;
			}
			_current = index;
			var spec = _tabs[index];
			TabWidget.GetChildAt(index).Selected = true;
			View view = _manager.StartActivity(spec.Tag, spec.Intent).DecorView;
			if (spec.ContentView != null && spec.ContentView != view) _content.RemoveView(spec.ContentView);
			spec.ContentView = view;
			if (view.ParentGroup == null) _content.AddView(view);
			view.Visibility = ViewStates.Visible;
			if (_listener != null) _listener.OnTabChanged(spec.Tag);
		}

		public class TabSpec : Java.Lang.Object
		{
			readonly TabHost _host;
			internal View Indicator, ContentView;
			internal Intent Intent;

			internal TabSpec(TabHost host, string tag) { _host = host; Tag = tag; }
			public string Tag { get; private set; }

			public TabSpec SetIndicator(string label) { return SetIndicator(label, null); }

			// The indicator of a label: an icon and a title as Android's tab indicator layout has them.
			public TabSpec SetIndicator(string label, Drawable icon)
			{
				var indicator = new RelativeLayout(_host.Context);
				indicator.AddView(new ImageView(_host.Context) { Id = Android.Resource.Id.Icon }, new RelativeLayout.LayoutParams(-2, -2));
				indicator.AddView(new TextView(_host.Context) { Id = Android.Resource.Id.Title, Text = label }, new RelativeLayout.LayoutParams(-2, -2));
				Indicator = indicator;
				return this;
			}

			public TabSpec SetIndicator(View view) { Indicator = view; return this; }
			public TabSpec SetContent(Intent intent) { Intent = intent; return this; }
		}
	}

	public class Toast : Java.Lang.Object
	{
		readonly string _text;
		Toast(string text) { _text = text; }
		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }
		public static Toast MakeText(Context context, int resId, ToastLength duration) { return new Toast(context.GetString(resId)); }
		// The device shows the last toast until the next console command.
		public void Show() { StandIn.Device.Current.Toast = _text; }
	}

	// A widget's views as an app sends them; the device keeps the texts of the last update.
	public class RemoteViews : Java.Lang.Object
	{
		internal readonly List<KeyValuePair<int, string>> Texts = new List<KeyValuePair<int, string>>();
		public RemoteViews(string packageName, int layoutId) { }

		public void SetTextViewText(int viewId, string text)
		{
			Texts.RemoveAll(kv => kv.Key == viewId);
			Texts.Add(new KeyValuePair<int, string>(viewId, text));
		}

		public void SetViewVisibility(int viewId, ViewStates visibility) { }
		public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) { }
		public void SetImageViewResource(int viewId, int srcId) { }
	}
}

namespace Android.Appwidget
{
	public class AppWidgetManager : Java.Lang.Object
	{
		public static AppWidgetManager GetInstance(Context context) { return new AppWidgetManager(); }
		// One widget of the app is on the home screen.
		public int[] GetAppWidgetIds(ComponentName provider) { return new[] { 1 }; }
		public void UpdateAppWidget(ComponentName provider, Android.Widget.RemoteViews views) { StandIn.Device.Current.Widget = views; }
		public void UpdateAppWidget(int[] appWidgetIds, Android.Widget.RemoteViews views) { StandIn.Device.Current.Widget = views; }
		public void UpdateAppWidget(int appWidgetId, Android.Widget.RemoteViews views) { StandIn.Device.Current.Widget = views; }
	}

	// Hands the widget update broadcast to OnUpdate.
	public class AppWidgetProvider : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action == "android.appwidget.action.APPWIDGET_UPDATE") OnUpdate(context, AppWidgetManager.GetInstance(context), new[] { 1 });
		}

		public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
	}
}
