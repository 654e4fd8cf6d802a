using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace talvevik.jalratix.mobile.android.Controls
{
    /// <summary>
    /// A small count shown at the top right of a view or of a tab, hidden until Show. It sits in a
    /// FrameLayout: inside the tab's view, or wrapped around a plain target view in its parent.
    /// </summary>
    public class CustomBadgeView : TextView
    {
        private const float DEFAULTTEXTSIZE = 12; // sp
        private static readonly int BadgeColor = Color.Rgb(204, 0, 0).ToArgb();
        private static readonly int ShineColor = Color.Rgb(255, 102, 102).ToArgb();

        private bool _withBorder;
        private bool _withShining;

        public CustomBadgeView(Context context, View target)
            : base(context)
        {
            Gravity = GravityFlags.Center;
            SetTextColor(Color.White);
            SetTextSize(ComplexUnitType.Sp, DEFAULTTEXTSIZE);
            SetBadgeMargin(0, 0);
            ApplyBackground();
            Visibility = ViewStates.Gone;

            var container = new FrameLayout(context);
            var group = target as ViewGroup;
            if (group != null)
            {
                group.AddView(container, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }
            else
            {
                var parent = (ViewGroup)target.Parent;
                int index = parent.IndexOfChild(target);
                ViewGroup.LayoutParams layoutParams = target.LayoutParameters;
                parent.RemoveView(target);
                parent.AddView(container, index, layoutParams);
                container.AddView(target);
            }
            container.AddView(this);
        }

        /// <summary>
        /// The badge on the tab at tabIndex.
        /// </summary>
        public CustomBadgeView(Context context, TabWidget target, int tabIndex)
            : this(context, target.GetChildTabViewAt(tabIndex))
        {
        }

        public void SetBadgeWithBorder(bool withBorder)
        {
            _withBorder = withBorder;
            ApplyBackground();
        }

        public void SetBadgeBackgroundWithShining(bool withShining)
        {
            _withShining = withShining;
            ApplyBackground();
        }

        public void SetBadgeScaleFactor(float scaleFactor)
        {
            SetTextSize(ComplexUnitType.Sp, DEFAULTTEXTSIZE * scaleFactor);
            ApplyBackground();
        }

        /// <summary>
        /// Distances in pixels from the right and the top edge.
        /// </summary>
        public void SetBadgeMargin(int horizontal, int vertical)
        {
            var layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Top | GravityFlags.Right);
            layoutParams.SetMargins(0, vertical, horizontal, 0);
            LayoutParameters = layoutParams;
        }

        public void Show()
        {
            Visibility = ViewStates.Visible;
        }

        public void Hide()
        {
            Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// A rounded red shape; shining gives it a lighter top, border a white outline.
        /// </summary>
        private void ApplyBackground()
        {
            var shape = new GradientDrawable(GradientDrawable.Orientation.TopBottom, new[] { _withShining ? ShineColor : BadgeColor, BadgeColor });
            shape.SetCornerRadius(TextSize);
            if (_withBorder)
            {
                shape.SetStroke(2, Color.White);
            }
            Background = shape;
        }
    }
}
