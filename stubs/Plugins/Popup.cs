// Stand-in for Rg.Plugins.Popup: popup pages on the text screen's popup layer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>How a popup scales in and out (the values only; no frames are drawn).</summary>
    public class ScaleAnimation
    {
        public Rg.Plugins.Popup.Enums.MoveAnimationOptions PositionIn { get; set; }
        public Rg.Plugins.Popup.Enums.MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.SinOut;
        public Easing EasingOut { get; set; } = Easing.SinIn;
        public bool HasBackgroundAnimation { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A page shown over the current one.</summary>
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// HasSystemPadding is stored but has no effect in this stub, while the plugin pads the
        /// popup for the system bars when it is true.
        /// </summary>
        public bool HasSystemPadding { get; set; } = true;

        public ScaleAnimation Animation { get; set; } = new ScaleAnimation();

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public event EventHandler BackgroundClicked;

        protected virtual void OnAppearingAnimationBegin() { }

        protected virtual void OnAppearingAnimationEnd() { }

        protected virtual void OnDisappearingAnimationBegin() { }

        protected virtual void OnDisappearingAnimationEnd() { }

        /// <summary>True keeps the popup open when the backdrop is tapped.</summary>
        protected virtual bool OnBackgroundClicked()
        {
            return !CloseWhenBackgroundIsClicked;
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        internal void SendAppearingAnimation(bool begin) { if (begin) OnAppearingAnimationBegin(); else OnAppearingAnimationEnd(); }

        internal void SendDisappearingAnimation(bool begin) { if (begin) OnDisappearingAnimationBegin(); else OnDisappearingAnimationEnd(); }

        internal bool SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            return OnBackgroundClicked();
        }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>The popup stack; pages go onto the text screen's popup layer.</summary>
    public class PopupNavigation : IPopupNavigation
    {
        static readonly Lazy<IPopupNavigation> instance = new Lazy<IPopupNavigation>(() => new PopupNavigation());

        PopupNavigation()
        {
            TextScreen.PopupCloser = page => RemovePageAsync((PopupPage)page);
        }

        public static IPopupNavigation Instance => instance.Value;

        public IReadOnlyList<PopupPage> PopupStack => TextScreen.Popups.OfType<PopupPage>().ToList();

        /// <summary>
        /// The animate argument is ignored here, and the appearing hooks run back to back with no
        /// frames between them, whereas the plugin plays the page's ScaleAnimation between the
        /// begin and end hooks.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return OnUiThread(() =>
            {
                if (PopupStack.Contains(page))
                {
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                }
                page.SendAppearingAnimation(true);
                TextScreen.PushPopup(page);
                page.SendAppearingAnimation(false);
            });
        }

        public Task PopAsync(bool animate = true)
        {
            var top = PopupStack.LastOrDefault();
            if (top == null)
            {
                throw new IndexOutOfRangeException("No Page in PopupStack");
            }
            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack.Reverse())
            {
                await RemovePageAsync(page, animate);
            }
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            return OnUiThread(() =>
            {
                if (!PopupStack.Contains(page))
                {
                    return;
                }
                // The disappearing hooks likewise run back to back with no animation played, and
                // animate has no effect.
                page.SendDisappearingAnimation(true);
                TextScreen.RemovePopup(page);
                page.SendDisappearingAnimation(false);
            });
        }

        static Task OnUiThread(Action action)
        {
            if (!Device.IsInvokeRequired)
            {
                action();
                return Task.CompletedTask;
            }
            return Device.InvokeOnMainThreadAsync(action);
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>Popup calls on a page's Navigation.</summary>
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(page, animate);
        }

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            return Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(animate);
        }

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
        {
            return Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(animate);
        }

        public static Task RemovePopupPageAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(page, animate);
        }
    }
}
