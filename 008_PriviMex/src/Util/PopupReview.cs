/*
 * Decides whether the review popup may be shown, from a first-show marker and a last-show time in
 * ticks.
 */
using System;

namespace PriviMex.Util
{
    public class PopupReview
    {
        private long _lastShow;
        private string _reviewFirstShow;

        public PopupReview(string ReviewFirstShow, long LastShow)
        {
            _reviewFirstShow = ReviewFirstShow;
            _lastShow = LastShow;
        }

        public bool ShowPopup()
        {
            // A stored time later than the clock also allows the popup and leaves the stored time
            // unchanged.
            if (DateTime.Now.Ticks < _lastShow)
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(_reviewFirstShow))
            {
                // With a marker, the time is compared but not updated, so GetLastShow still
                // returns the constructor's value.
                return DateTime.Now.Ticks - _lastShow >= Config.POPUP_DELAY;
            }
            else
            {
                _lastShow = DateTime.Now.Ticks;
                return true;
            }
        }

        public long GetLastShow()
        {
            return _lastShow;
        }
    }
}
