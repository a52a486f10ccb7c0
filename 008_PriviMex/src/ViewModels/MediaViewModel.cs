using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Dependencies;
using PriviMex.Model;
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Views.PopupContentView;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// One video section: its videos, grouped by the lessons they name. A video is asked to the
    /// service by id (GetUrl) and played full screen, or in the 360° player when the section's
    /// player is 1, with the learner's VR settings (resolution, cardboard).
    /// </summary>
    public class MediaViewModel : BaseViewModel
    {
        private const int VrPlayer = 1;
        private const string DemoLimitText = "Nella versione demo puoi vedere solo i primi video. Chiedi il codice di attivazione alla tua autoscuola per vederli tutti.";
        private const string VideoNotAvailableText = "Questo video non è ancora disponibile.";

        private readonly Section _section;
        private Command _goToVideoPlayerCommand;
        private Command _goToVideoNotAvailableCommand;
        private Command _checkShowDisclaimerCommand;

        public MediaViewModel(INavigation navigation, Section section)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            _section = section;
            Title = section.Description;

            MediaVideo = section.Videos ?? new UpdMediaVideo[0];
            // Each video names its lessons and each lesson lists its videos: one card per lesson.
            MediaLessons = MediaVideo.Where(video => video.Lessons != null)
                .SelectMany(video => video.Lessons)
                .GroupBy(lesson => lesson.Descr)
                .Select(lessons => lessons.First())
                .ToList();
        }

        public IEnumerable<UpdMediaVideo> MediaVideo { get; }

        public IEnumerable<UpdMediaLesson> MediaLessons { get; }

        public bool Is360 => _section.Player == VrPlayer;

        public Command GoToVideoPlayerCommand
        {
            get { return _goToVideoPlayerCommand ?? (_goToVideoPlayerCommand = new Command<VideoItem>(async (VideoItem item) => await ExecuteGoToVideoPlayerCommand(item))); }
        }

        public Command GoToVideoNotAvailableCommand
        {
            get { return _goToVideoNotAvailableCommand ?? (_goToVideoNotAvailableCommand = new Command(() => DisplayErrorAlert(VideoNotAvailableText))); }
        }

        public Command CheckShowDisclaimerCommand
        {
            get { return _checkShowDisclaimerCommand ?? (_checkShowDisclaimerCommand = new Command(async () => await ExecuteCheckShowDisclaimerCommand())); }
        }

        /// <summary>
        /// A video past the demo limit is refused; the others are looked up by id and checked on
        /// the video host before they play.
        /// </summary>
        private async Task ExecuteGoToVideoPlayerCommand(VideoItem item)
        {
            if (IsBusy || item == null)
            {
                return;
            }
            if (!item.Available())
            {
                DisplayErrorAlert(DemoLimitText);
                return;
            }

            try
            {
                IsBusy = true;
                bool lowResolution = !SettingsService.GetBool(LocalSettingsService.VideoResolution);
                var video = MediaService.GetDravofenMPG(int.Parse(item.Video.VideoPath), App.Candidate.CodiceAttivo.IdListato, lowResolution, Is360);
                video.Exists();

                if (Is360)
                {
                    DependencyService.Get<IVideoWidgetView>().InitializeVideoview(video.Path, SettingsService.GetBool(LocalSettingsService.CardboardIsEnabled));
                }
                else
                {
                    await Navigation.PushModalAsync(new VideoPlayerPage(video.Path));
                }
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The 360° sections tell once that a VR headset is needed, until the learner asks not to
        /// see it again.
        /// </summary>
        private async Task ExecuteCheckShowDisclaimerCommand()
        {
            if (!Is360 || !SettingsService.GetBool(LocalSettingsService.ShowVrDisclaimer))
            {
                return;
            }

            var disclaimerView = new DisclaimerVRView();
            var popup = new AulaDisclaimerPopupPage<bool>(disclaimerView);
            disclaimerView.DisclaimerViewClosingEventHandler = async (sender, args) =>
            {
                SettingsService.SetBool(LocalSettingsService.ShowVrDisclaimer, disclaimerView.showDisclaimerAgain);
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(disclaimerView.showDisclaimerAgain);
            };

            await PushPopupOverNavigationStack(popup);
            await popup.PageClosedTask;
        }
    }
}
