// Stand-in for the Android platform's navigation (Xamarin.Forms.Platform.Android.Platform as INavigation):
// the application's modal stack, without renderers.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The application-level navigation: keeps the modal stack; the text screen shows its top page.</summary>
    public sealed class PlatformNavigation : INavigation
    {
        readonly List<Page> modalStack = new List<Page>();

        public IReadOnlyList<Page> ModalStack => modalStack;

        public IReadOnlyList<Page> NavigationStack => new Page[0];

        public Task PushModalAsync(Page modal) { return PushModalAsync(modal, true); }

        /// <summary>
        /// The animated flag is ignored in this stub, where Xamarin.Forms animates the push; no
        /// renderer is made, and the task returned is already complete.
        /// </summary>
        public Task PushModalAsync(Page modal, bool animated)
        {
            modalStack.Add(modal);
            TextScreen.Changed();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() { return PopModalAsync(true); }

        /// <summary>
        /// Here, too, animated is ignored and no renderer is removed.
        /// </summary>
        public Task<Page> PopModalAsync(bool animated)
        {
            if (modalStack.Count == 0)
            {
                throw new InvalidOperationException("PopModalAsync failed because the modal stack is empty.");
            }
            var page = modalStack[modalStack.Count - 1];
            modalStack.RemoveAt(modalStack.Count - 1);
            TextScreen.Changed();
            return Task.FromResult(page);
        }

        /// <summary>A new MainPage closes every modal page, as on Android.</summary>
        internal void ClearModals()
        {
            modalStack.Clear();
        }

        static Exception NeedsNavigationPage(string what)
        {
            return new InvalidOperationException(what + " is not supported globally on Android, please use a NavigationPage.");
        }

        public Task PushAsync(Page page) { throw NeedsNavigationPage("PushAsync"); }

        public Task PushAsync(Page page, bool animated) { throw NeedsNavigationPage("PushAsync"); }

        public Task<Page> PopAsync() { throw NeedsNavigationPage("PopAsync"); }

        public Task<Page> PopAsync(bool animated) { throw NeedsNavigationPage("PopAsync"); }

        public Task PopToRootAsync() { throw NeedsNavigationPage("PopToRootAsync"); }

        public Task PopToRootAsync(bool animated) { throw NeedsNavigationPage("PopToRootAsync"); }

        public void InsertPageBefore(Page page, Page before) { throw NeedsNavigationPage("InsertPageBefore"); }

        public void RemovePage(Page page) { throw NeedsNavigationPage("RemovePage"); }
    }
}
