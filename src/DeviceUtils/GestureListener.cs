using System;
using Android.Views;

namespace talvevik.jalratix.mobile.android.DeviceUtils
{
    /// <summary>
    /// Raises LeftEvent for a fling to the left and RightEvent for a fling to the right. A fling
    /// counts when it is mostly horizontal, long enough and fast enough.
    /// </summary>
    public class GestureListener : GestureDetector.SimpleOnGestureListener
    {
        private const int SWIPE_MIN_DISTANCE = 120;
        private const int SWIPE_THRESHOLD_VELOCITY = 200;

        private readonly bool _handleDown;

        public event Action LeftEvent;
        public event Action RightEvent;

        /// <summary>
        /// handleDown is what OnDown returns, i.e. whether a touch down counts as handled.
        /// </summary>
        public GestureListener(bool handleDown)
        {
            _handleDown = handleDown;
        }

        public override bool OnDown(MotionEvent e)
        {
            return _handleDown;
        }

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1 == null || e2 == null)
                return false;
            float dx = e2.GetX() - e1.GetX();
            if (Math.Abs(dx) < SWIPE_MIN_DISTANCE || Math.Abs(dx) < Math.Abs(e2.GetY() - e1.GetY()) || Math.Abs(velocityX) < SWIPE_THRESHOLD_VELOCITY)
                return false;
            Action handler = dx < 0 ? LeftEvent : RightEvent;
            if (handler != null)
                handler();
            return true;
        }
    }
}
