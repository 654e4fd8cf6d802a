// Stand-in for the Android platform: the resource table of the app (ids by name, layouts, strings, package name) and the layout inflater.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace StandIn
{
	class ResourceTable
	{
		static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		readonly Assembly _app;
		readonly Dictionary<string, Dictionary<string, int>> _byName = new Dictionary<string, Dictionary<string, int>>();
		readonly Dictionary<string, Dictionary<int, string>> _names = new Dictionary<string, Dictionary<int, string>>();
		readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
		public readonly string PackageName;

		// Framework resources the app names (Android.Resource.*), with Android's public values.
		static readonly Dictionary<string, int> FrameworkIds = new Dictionary<string, int>
		{
			{ "icon", Android.Resource.Id.Icon }, { "tabcontent", Android.Resource.Id.TabContent }, { "tabhost", Android.Resource.Id.TabHost },
			{ "tabs", Android.Resource.Id.Tabs }, { "text1", Android.Resource.Id.Text1 }, { "title", Android.Resource.Id.Title },
		};

		public ResourceTable(Assembly app)
		{
			_app = app;
			var resource = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
			foreach (var nested in resource.GetNestedTypes().Where(t => t.Name != "Styleable"))
			{
				string type = nested.Name.ToLowerInvariant();
				_byName[type] = new Dictionary<string, int>();
				_names[type] = new Dictionary<int, string>();
				foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
				{
					int value = (int)f.GetValue(null);
					_byName[type][f.Name] = value;
					_names[type][value] = f.Name;
				}
			}
			foreach (var kv in FrameworkIds) _names["id"][kv.Value] = "android:" + kv.Key;

			foreach (var s in Load("Resources/values/Strings.xml").Root.Elements("string"))
				_strings[(string)s.Attribute("name")] = Unescape(s.Value);
			PackageName = (string)Load("Properties/AndroidManifest.xml").Root.Attribute("package");
		}

		XDocument Load(string name)
		{
			using (var stream = _app.GetManifestResourceStream(name))
				return stream == null ? null : XDocument.Load(stream);
		}

		static string Unescape(string s)
		{
			s = s.Trim();
			if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
			}
			return sb.ToString();
		}

		public int GetIdentifier(string name, string type)
		{
			Dictionary<string, int> map;
			int id;
			return _byName.TryGetValue(type.ToLowerInvariant(), out map) && map.TryGetValue(name, out id) ? id : 0;
		}

		// The name of a resource; for ids as the console shows them: the Resource.Id name, or android:name.
		public string Name(int id, string type = "id")
		{
			Dictionary<int, string> map;
			string name;
			return _names.TryGetValue(type, out map) && map.TryGetValue(id, out name) ? name : null;
		}

		public int IdByName(string name)
		{
			int id;
			if (name.StartsWith("android:")) return FrameworkIds.TryGetValue(name.Substring(8), out id) ? id : 0;
			return GetIdentifier(name, "id");
		}

		public string GetString(int id)
		{
			string name = Name(id, "string"), text;
			if (name != null && _strings.TryGetValue(name, out text)) return text;
			// A plain Exception carrying Android's message, where Android throws
			// Resources.NotFoundException.
			throw new Exception(string.Format("Resources$NotFoundException: String resource ID #0x{0:x}", id));
		}

		public View Inflate(int layoutId, Context context)
		{
			if (layoutId == Android.Resource.Layout.ActivityListItem)
			{
				var row = new LinearLayout(context);
				row.AddView(new ImageView(context) { Id = Android.Resource.Id.Icon });
				row.AddView(new TextView(context) { Id = Android.Resource.Id.Text1 });
				return row;
			}
			string name = Name(layoutId, "layout");
			if (name == null)
				throw new InflateException(string.Format("Resources$NotFoundException: Resource ID #0x{0:x}", layoutId));
			return Build(LoadLayout(name).Root, context);
		}

		XDocument LoadLayout(string name)
		{
			var doc = Load("Resources/layout/" + name + ".axml");
			if (doc == null) throw new InflateException("no layout file Resources/layout/" + name + ".axml");
			return doc;
		}

		View Build(XElement e, Context context)
		{
			View view;
			if (e.Name.LocalName == "include")
			{
				string layout = (string)e.Attribute("layout") ?? "";
				view = Build(LoadLayout(layout.Substring(layout.IndexOf('/') + 1)).Root, context);
			}
			else
			{
				view = (View)Activator.CreateInstance(ViewType(e.Name.LocalName), context);
				foreach (var child in e.Elements()) ((ViewGroup)view).AddView(Build(child, context));
			}
			foreach (var a in e.Attributes().Where(a => a.Name.Namespace == AndroidNs))
				Apply(view, a.Name.LocalName, a.Value);
			return view;
		}

		Type ViewType(string name)
		{
			// Only Android.Widget and Android.Webkit are searched, so a plain View tag or a fully
			// qualified class name fails here, though Android's inflater accepts both.
			var t = typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Webkit." + name);
			if (t == null || !typeof(View).IsAssignableFrom(t)) throw new InflateException("Binary XML file: Error inflating class " + name);
			return t;
		}

		void Apply(View view, string attribute, string value)
		{
			// Only id, text and visibility are applied; any other android: attribute is ignored,
			// where Android applies them all.
			switch (attribute)
			{
				case "id":
					int id = value.StartsWith("@android:id/") ? IdByName("android:" + value.Substring(12)) : GetIdentifier(value.Substring(value.IndexOf('/') + 1), "id");
					if (id == 0) throw new InflateException("no resource id for " + value);
					view.Id = id;
					break;
				case "text":
					var tv = view as TextView;
					if (tv != null) tv.Text = value.StartsWith("@string/") ? GetString(GetIdentifier(value.Substring(8), "string")) : value;
					break;
				case "visibility":
					view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
					break;
			}
		}
	}
}
