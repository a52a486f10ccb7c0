/*
 * Checks video lessons end to end, from the media menu down to Android renderers and activities
 * driven by hand through their lifecycle calls. StartWithMedia is the common setup, and Until
 * polls a condition because navigation and playback finish asynchronously. Several tests change
 * process-wide state: MediaSource.TimeScale, Context.ActivityStarter, the IVideoWidgetView
 * registration, the VR settings, App.RemoteConfig and App.Candidate. Each test restores what it
 * changes in a finally block, since all tests share one fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PriviMex.Data;
using PriviMex.Dependencies;
using PriviMex.Droid;
using PriviMex.Droid.Dependencies;
using PriviMex.Model;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Managers;
using PriviMex.Notifications;
using PriviMex.Pages;
using PriviMex.Services;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;
using Xunit;

namespace PriviMex.Tests
{
    /// <summary>
    /// Video lessons against the stub server of QuizFixture: sections, a plain video played to its
    /// end by its renderer, the VR settings used by the 360° player, the demo cap, and the classroom
    /// video page stopping the 360° player.
    /// </summary>
    public class VideoTests : IClassFixture<QuizFixture>
    {
        /// <summary>
        /// Shared fixture; its Dir also holds the per-test database of the demo test.
        /// </summary>
        private readonly QuizFixture _f;

        public VideoTests(QuizFixture f)
        {
            _f = f;
        }

        /// <summary>A logged-in learner with media, on a tab of a tabbed main page (as the menu is).</summary>
        private async Task<INavigation> StartWithMedia()
        {
            // The app is started first, so App.Candidate exists before its driving-school features
            // and books are loaded.
            await _f.StartApp();
            await App.Candidate.LoadDrivingSchoolFeatures();
            // Clears the book info so Load rebuilds it, including the media menu, for the
            // candidate just loaded.
            App.BookInfo.Reset();
            await App.BookInfo.Load(App.Candidate);
            // An empty ContentPage gives the navigation stack a root, so NavigationStack.Last()
            // works before anything is pushed.
            var navigationPage = new NavigationPage(new ContentPage());
            var tabs = new STabbedPage();
            tabs.Children.Add(navigationPage);
            // Replaces the application's main page with the tabbed page, so the returned
            // navigation sits inside a tab.
            Application.Current = new Application { MainPage = tabs };
            return navigationPage.Navigation;
        }

        /// <summary>
        /// Polls up to 400 times at 25 ms, about ten seconds. It returns a last evaluation of the
        /// condition, so callers can assert the result after a timeout.
        /// </summary>
        private static async Task<bool> Until(Func<bool> condition)
        {
            for (int i = 0; i < 400 && !condition(); i++)
            {
                await Task.Delay(25);
            }
            return condition();
        }

        [Fact]
        public async Task ASectionShowsItsLessonsAndAVideoPlaysToItsEnd()
        {
            var navigation = await StartWithMedia();
            // The media menu is expected to hold exactly these two sections, in this order.
            Assert.Equal(new[] { "Videolezioni", "Lezioni 360" }, App.BookInfo.MediaItemsForHomePageMenu.Select(i => i.Name));

            new MediaListViewModel(navigation).MediaSelectedCommand.Execute(App.BookInfo.MediaItemsForHomePageMenu[0]);
            Assert.True(await Until(() => navigation.NavigationStack.Last() is MediaPage));
            var media = (MediaViewModel)navigation.NavigationStack.Last().BindingContext;
            Assert.Equal(new[] { "Segnali di pericolo", "Segnali di precedenza" }, media.MediaLessons.Select(l => l.Descr));

            // Changed only for the playback below; finally puts it back to 1 even if an assertion
            // fails.
            Android.Media.MediaSource.TimeScale = 10;
            try
            {
                // Plays the first video of the first lesson; the player opens as a modal page, not
                // a pushed one.
                media.GoToVideoPlayerCommand.Execute(new VideoItem(-1) { Index = 0, Video = media.MediaLessons.First().Videos[0] });
                Assert.True(await Until(() => navigation.ModalStack.LastOrDefault() is VideoPlayerPage));
                var player = (VideoPlayerPage)navigation.ModalStack.Last();
                Assert.Equal("http://mobilemgr.quizserver.example/wwwcommon/video/curva.mp4", player.UrlVideo);

                // Building the Android renderer for the modal page starts playback; without it
                // nothing would pop the modal stack.
                Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(player, new Android.App.Activity());

                // The renderer closes the player when the video completes.
                Assert.True(await Until(() => navigation.ModalStack.Count == 0));
            }
            finally
            {
                Android.Media.MediaSource.TimeScale = 1;
            }
        }

        [Fact]
        public async Task LeavingTheVideoPageStopsTheVideoAndLeavesFullscreen()
        {
            var navigation = await StartWithMedia();
            var player = new VideoPlayerPage("http://mobilemgr.quizserver.example/wwwcommon/video/curva.mp4");
            await navigation.PushModalAsync(player);
            var activity = new Android.App.Activity();
            // The renderer's native view holds the VideoView, found by its resource id.
            var renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(player, activity);
            var video = renderer.View.FindViewById<Android.Widget.VideoView>(Resource.Id.videoView);
            // Making the window visible is what starts the video and sets the activity's
            // Fullscreen flag, both asserted next.
            renderer.View.DispatchWindowVisibilityChanged(Android.Views.ViewStates.Visible);
            Assert.True(activity.Window.Flags.HasFlag(Android.Views.WindowManagerFlags.Fullscreen));
            Assert.True(await Until(() => video.IsPlaying));

            await navigation.PopModalAsync();
            // The screen takes the page's window away, as the device does when a page goes.
            renderer.View.DispatchWindowVisibilityChanged(Android.Views.ViewStates.Gone);

            Assert.False(video.IsPlaying);
            // An Android VideoView reports -1 as its duration once it holds no prepared media.
            Assert.Equal(-1, video.Duration);
            Assert.False(activity.Window.Flags.HasFlag(Android.Views.WindowManagerFlags.Fullscreen));
        }

        [Fact]
        public async Task A360VideoPausesOnATapGoesToTheCardboardAndItsPlayerClosesAtTheEnd()
        {
            await StartWithMedia();
            // The original starter is kept and put back in finally; meanwhile activity starts are
            // only recorded, so the test can build the player itself.
            var started = new List<Android.Content.Intent>();
            var starter = Android.Content.Context.ActivityStarter;
            Android.Content.Context.ActivityStarter = (from, intent, requestCode) => started.Add(intent);
            new Android.App.Activity().PerformResume();
            try
            {
                // With cardboard off, exactly one intent must be started; Single fails on none or
                // several.
                new VideoWidgetViewImplementation().InitializeVideoview("http://mobilemgr.quizserver.example/wwwcommon/video/curva360.mp4", false);
                // The activity is created from the intent's component type and driven through
                // create, start and resume in the order Android would use.
                var player = (S360VideoPlayerActivity)Activator.CreateInstance(started.Single().Component);
                player.Intent = started.Single();
                player.PerformCreate(null);
                player.PerformStart();
                player.PerformResume();
                // Wraps the native view found by resource id as a VR video widget so its state and
                // display mode can be read.
                var widget = (Java.Interop.VrVideoViewJava)Java.Interop.VrWidgetViewJava.Of(player.FindViewById<Android.Views.View>(Resource.Id.videoview));
                Assert.True(await Until(() => widget.State == Java.Interop.VrVideoViewJava.PlayerState.Playing));
                Assert.Equal(Java.Interop.VrWidgetViewJava.DisplayModeEmbedded, widget.DisplayMode);

                // A tap pauses playback; pressing the Cardboard control then switches to
                // fullscreen stereo.
                widget.Tap();
                Assert.True(await Until(() => widget.State == Java.Interop.VrVideoViewJava.PlayerState.Paused));
                widget.Press("Cardboard");
                Assert.Equal(Java.Interop.VrWidgetViewJava.DisplayModeFullscreenStereo, widget.DisplayMode);

                Android.Media.MediaSource.TimeScale = 10;
                // The second tap resumes playback; reaching the end must finish the activity and
                // shut the widget down.
                widget.Tap();
                Assert.True(await Until(() => player.IsFinishing));
                Assert.Equal(Java.Interop.VrVideoViewJava.PlayerState.Shutdown, widget.State);
            }
            finally
            {
                Android.Media.MediaSource.TimeScale = 1;
                Android.Content.Context.ActivityStarter = starter;
            }
        }

        [Fact]
        public async Task A360VideoThatCannotLoadShowsAnAlertWhoseOkClosesThePlayer()
        {
            await StartWithMedia();
            // The activity is built directly with a URL it cannot load, skipping the starter.
            var player = new S360VideoPlayerActivity { Intent = new Android.Content.Intent() };
            player.Intent.PutExtra("url", "http://mobilemgr.quizserver.example/wwwcommon/video/nessuno360.mp4");
            player.PerformCreate(null);
            player.PerformResume();

            Android.App.AlertDialog alert = null;
            // The assignment inside the lambda keeps the matching dialog for the checks below.
            Assert.True(await Until(() => (alert = Android.App.Dialog.Showing.OfType<Android.App.AlertDialog>().FirstOrDefault(d => d.Title == "Attenzione")) != null));
            Assert.StartsWith("Failed to load video", alert.Message);
            // Pressing the neutral button of the alert must finish the player activity.
            alert.Click(Android.App.AlertDialog.ButtonNeutral);
            Assert.True(player.IsFinishing);
        }

        /// <summary>Records what the 360° player is asked to play.</summary>
        private class RecordingVideoWidget : IVideoWidgetView
        {
            /// <summary>
            /// Null until InitializeVideoview runs; the test polls it to know the player was asked
            /// to play.
            /// </summary>
            public string Url;
            public bool Cardboard;

            public void InitializeVideoview(string url, bool cardboardEnabled)
            {
                Url = url;
                Cardboard = cardboardEnabled;
            }

            /// <summary>
            /// The classroom variant records nothing, so only the plain 360° path is checked.
            /// </summary>
            public void InitializeVideoviewAula(string url, bool audioMuto, bool cardboardEnabled)
            {
            }
        }

        [Fact]
        public async Task VrSettingsPickTheLowResolutionCopyAndTheCardboardFor360Videos()
        {
            var navigation = await StartWithMedia();
            var settings = new VrSettingViewModel(navigation, new LocalSettingsService());
            // Turning the video switch off selects the low-resolution copy; the URL ending in L is
            // expected below.
            settings.OnVideoSwitchToggled(false);
            settings.OnCardboardToggled(true);

            // The earlier registration is put back in finally, but only if there was one.
            var previous = DependencyService.Get<IVideoWidgetView>();
            var widget = new RecordingVideoWidget();
            DependencyService.RegisterSingleton<IVideoWidgetView>(widget);
            try
            {
                // Uses the one section whose Player is 1; Single fails on none or several.
                var media = new MediaViewModel(navigation, App.Candidate.Media.Data.Single(s => s.Player == 1));
                media.GoToVideoPlayerCommand.Execute(new VideoItem(-1) { Index = 0, Video = media.MediaVideo.First() });

                Assert.True(await Until(() => widget.Url != null));
                Assert.Equal("http://mobilemgr.quizserver.example/wwwcommon/video/curva360L.mp4", widget.Url);
                Assert.True(widget.Cardboard);
            }
            finally
            {
                if (previous != null)
                {
                    DependencyService.RegisterSingleton(previous);
                }
                settings.OnVideoSwitchToggled(true);
            }
        }

        [Fact]
        public async Task LeavingTheClassroomVideoPageStopsThe360Player()
        {
            await StartWithMedia();
            var player = new S360VideoPlayerActivity { Intent = new Android.Content.Intent() };
            player.Intent.PutExtra("url", "http://mobilemgr.quizserver.example/wwwcommon/video/curva360.mp4");
            // IsAula marks the activity as the classroom player; only create is run, which is
            // enough for it to react to the page.
            player.Intent.PutExtra("IsAula", true);
            player.PerformCreate(null);
            // The page's session view model is only the message's sender here; its classroom
            // connection (Firebase sign-in over HTTPS) is not part of this job.
            var session = (SessioneViewModel)FormatterServices.GetUninitializedObject(typeof(SessioneViewModel));

            // The back button on the classroom page must make the already created activity finish.
            new AulaVideoPlayerPage(player.Intent.GetStringExtra("url"), false) { BindingContext = session }.SendBackButtonPressed();

            Assert.True(player.IsFinishing);
        }

        /// <summary>
        /// Depth first, each element yielded before its own descendants, following logical children
        /// recursively.
        /// </summary>
        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        [Fact]
        public async Task ADemoLearnerSeesTheDemoVideosPastTheRemoteConfigCapGreyedOut()
        {
            // App.RemoteConfig and App.Candidate are saved here and restored in finally, since the
            // test replaces both.
            var remoteConfig = App.RemoteConfig;
            var candidate = App.Candidate;
            try
            {
                // A new database file with a random name in the fixture's folder keeps this
                // account apart from other tests.
                var db = new SDatabase(Path.Combine(_f.Dir, Guid.NewGuid().ToString("N") + ".db3"));
                var service = new MobileMgrService(db, ETipoMobileMgr.Milano);
                await new ListatoService(db, service).GetInfoListati();
                // A username of "d" plus ten hex characters, unique for each run, so CreateAccount
                // does not meet an existing user.
                var user = new Credentials { Username = "d" + Guid.NewGuid().ToString("N").Substring(0, 10), Password = "segreta1", Mail = "demo@mail.example" };
                service.CreateAccount(user, new NotificationSettings(), "test");
                var demo = new DemoCandidate(db, service);
                Assert.True((await demo.FirstLogin(user)).Success());
                await demo.StartWithoutCode();
                await demo.LoadDrivingSchoolFeatures();
                App.Candidate = demo;
                // The static RemoteConfig property is set through reflection to the config from
                // AccountFixture.
                typeof(App).GetProperty(nameof(App.RemoteConfig)).SetValue(null, new AccountFixture.Config());

                // Only the videos marked for the demo come: four lessons' videos and one of 360°.
                Assert.Equal(new[] { 4, 1 }, demo.Media.Data.Select(s => s.Videos.Length));
                var page = new MediaPage(new MediaViewModel(new NavigationPage().Navigation, demo.Media.Data[0]));
                var images = Descendants(page).OfType<CachedImage>().ToList();
                // Of the four demo videos, only the fourth image carries a grayscale
                // transformation, the cap coming from the remote config.
                Assert.Equal(new[] { false, false, false, true }, images.Select(i => i.Transformations.OfType<GrayscaleTransformation>().Any()));
            }
            finally
            {
                typeof(App).GetProperty(nameof(App.RemoteConfig)).SetValue(null, remoteConfig);
                App.Candidate = candidate;
            }
        }
    }
}
