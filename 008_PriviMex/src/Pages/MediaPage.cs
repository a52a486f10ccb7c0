/*
 * Shows a MediaViewModel's videos as tappable thumbnail cards. At construction it chooses between
 * one card per lesson holding all that lesson's videos, or one card per video when there are no
 * lessons. Each thumbnail is wrapped in a VideoItem that carries a running index and the demo
 * video limit. Unavailable items are drawn in grayscale, and a tap either opens the player or
 * reports the video as not available. IsOpeningMedia is set when a tap starts the player and
 * cleared each time the page appears, which is also when the disclaimer check runs.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PriviMex.Model;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class MediaPage : BasePage
    {
        /// <summary>
        /// Reads true from a tap that opens the player until the next OnAppearing.
        /// </summary>
        public bool IsOpeningMedia { get; set; }

        private MediaViewModel ViewModel => BindingContext as MediaViewModel;

        public MediaPage(MediaViewModel viewModel)
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            BindingContext = viewModel;
            this.SetBinding(TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));

            StackLayout layoutContent = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The layout is chosen only once, so later changes to MediaLessons do not rebuild the
            // content.
            if (ViewModel.MediaLessons.Any())
                Content = MakeScroolViewLessonContent(layoutContent);
            else
                Content = MakeScroolViewContent(layoutContent);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsOpeningMedia = false;
            // Runs on every appearance, including the return from the video player.
            ViewModel.CheckShowDisclaimerCommand.Execute(null);
        }

        private ScrollView MakeScroolViewLessonContent(StackLayout content)
        {
            // The index keeps counting across lessons instead of restarting, so lessons with 2 and
            // 3 videos get indices 0 to 4.
            var index = 0;
            // In demo mode the limit comes from remote config; otherwise -1 is passed to every
            // VideoItem.
            var demoVideoMaxCount = ViewModel.AppInDemo() ? App.RemoteConfig.GetDemoVideoMaxCount() : -1;

            foreach (var lesson in ViewModel.MediaLessons)
            {
                var layoutLessonScroll = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5
                };

                foreach (var video in lesson.Videos)
                {
                    var videoWrapper = new VideoItem(demoVideoMaxCount) { Index = index++, Video = video };
                    layoutLessonScroll.Children.Add(MakeImageVideo(videoWrapper, false));
                }

                var framer = MakeVideoFrame();
                framer.Content = layoutLessonScroll;
                content.Children.Add(framer);
            }
            return new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = content
            };
        }

        private ScrollView MakeScroolViewContent(StackLayout content)
        {
            var index = 0;
            var demoVideoMaxCount = ViewModel.AppInDemo() ? App.RemoteConfig.GetDemoVideoMaxCount() : -1;

            foreach (var video in ViewModel.MediaVideo)
            {
                var layoutMediaScroll = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5
                };
                var videoWrapper = new VideoItem(demoVideoMaxCount) { Index = index++, Video = video };
                // Passes true, so in this flat layout every thumbnail opens the player whatever
                // Video.Checked says.
                var image = MakeImageVideo(videoWrapper, true);
                layoutMediaScroll.Children.Add(image);

                var framer = MakeVideoFrame();
                framer.Content = layoutMediaScroll;
                content.Children.Add(framer);
            }
            return new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = content
            };
        }

        /// <summary>
        /// Each lesson, or each single video, gets its own card with a margin of 5 and vertical
        /// padding of 5.
        /// </summary>
        private static CardView MakeVideoFrame()
        {
            return new CardView
            {
                Margin = new Thickness(5, 5),
                Padding = new Thickness(0, 5),
            };
        }

        private CachedImage MakeImageVideo(VideoItem videoWrapper, bool isAlwaysChecked)
        {
            var image = new CachedImage
            {
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFit,
                MinimumWidthRequest = 175,
                MinimumHeightRequest = 175,
                WidthRequest = 175,
                HeightRequest = 175,
            };

            // Grayscale depends only on Available(), while the tap behaviour below depends on
            // Checked and isAlwaysChecked, so a greyed thumbnail can still open the player.
            if (!videoWrapper.Available())
                image.Transformations.Add(new GrayscaleTransformation());

            // The thumbnail address is the base URI concatenated directly with the video's
            // ImagePath.
            image.Source = ImageSource.FromUri(new Uri(BaseUri.GetBaseUri() + videoWrapper.Video.ImagePath));
            var tapGestureRecognizer = new TapGestureRecognizer();
            if (videoWrapper.Video.Checked || isAlwaysChecked)
            {
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    // Set before the player command runs, so it reads true while the player opens;
                    // OnAppearing clears it on return.
                    IsOpeningMedia = true;
                    ViewModel.GoToVideoPlayerCommand.Execute(videoWrapper);
                };
            }
            else
            {
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    ViewModel.GoToVideoNotAvailableCommand.Execute(null);
                };
            }
            image.GestureRecognizers.Add(tapGestureRecognizer);

            return image;
        }
    }
}
