/*
 * List adapter over a fixed array of address strings. It shows each address as a text row with a
 * remove icon taken from the app's drawables. A row's position is also its item id. The array is
 * kept by reference, so later changes to it show up the next time a row is drawn.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace talvevik.jalratix.mobile.android.Screensactions
{
  public class urlAdapter : BaseAdapter<string>
  {

        private string[] items;
        private Activity context;
        
        public urlAdapter(Activity context, string[] items)
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            // The count follows the array length, which never changes after construction.
            get { return items.Length; }
        }

        public override string this[int position]
        {
            get { return items[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            string item = items[position];

            // A new row is inflated on every call because convertView is ignored. The built-in
            // activity list item layout supplies the text and icon views.
            View view = context.LayoutInflater.Inflate(Android.Resource.Layout.ActivityListItem, null);
            TextView text = view.FindViewById<TextView>(Android.Resource.Id.Text1);
            ImageView imageRemove = view.FindViewById<ImageView>(Android.Resource.Id.Icon);

            text.Text = item;
            text.TextSize = 18;
            text.SetPadding(5, 5, 0, 5);
            text.SetIncludeFontPadding(true);

            imageRemove.SetPadding(0, 5, 5, 5);
            // The icon only shows an image; no click handler is attached here.
            imageRemove.SetImageResource(Resource.Drawable.remove);

            return view;
        }
  }
}
