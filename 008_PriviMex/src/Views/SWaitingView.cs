/*
 * Shows a waiting popup before a lesson starts, with an icon, a fixed message, a spinner, a label
 * with the start time and a cancel button. The constructor builds the layout and then starts a
 * loop that rewrites the start-time label once a second from the stored start time. Pressing the
 * button stops that loop, sets Dismiss and raises SWaitingViewClosingEventHandler. StartUpdate
 * cancels any loop still running before it starts a new one, so repeated calls leave only the
 * latest loop writing the label.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SWaitingView : ContentView
    {

        private const string DRAVOFENMeetIconPath = "ic_dravofen_meet.png";

        /*  #text */
        private const string WaitingText1 = "La lezione non è ancora iniziata...";
        private const string WaitingText2 = "La lezione inizierà a momenti...";

        private const string NextLessonStartAtText1 = "La prossima lezione inizierà alle "; /* + {HH:mm} */
        private const string NextLessonStartAtText2 = "La prossima lezione inizierà\r\n"; /* + {dddd,d MMMM, yyyy} */
                                                                                          //also add ' alle ' + {HH:mm}
        /* #end */

        private DateTime _startMeetingDatetime;

        /// <summary>
        /// Kept as a field because UpdateAsync rewrites its text on every tick; waitingLabel1 stays
        /// local since its text never changes.
        /// </summary>
        private Label waitingLabel2;


        public SWaitingView(DateTime StartMeetingDatetime)
        {
            // Stored so each tick can recompute the text against the current clock.
            _startMeetingDatetime = StartMeetingDatetime;

            /*  #layout */
            Button DismissPopup = new Button
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                Text = "Annulla"
            };
            DismissPopup.Clicked += DismissPopup_Clicked;

            Label waitingLabel1 = new Label()
            {
                Text = WaitingText1,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            waitingLabel2 = new Label()
            {
                Text = BuildWaitingStringFromDateTime(_startMeetingDatetime),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            Frame popupFrame = new Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 8,
                Margin = new Thickness(8, 8)
            };

            StackLayout popupStack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                    {
                        new Image
                        {
                            Source = MediaService.ResolveOSImagePath(DRAVOFENMeetIconPath),
                            Aspect = Aspect.AspectFit,
                            HeightRequest=64
                        },

                        waitingLabel1,
                        new ActivityIndicator
                        {
                            Color=(Color.FromHex("#004E90")) ,
                            HorizontalOptions=LayoutOptions.Center,
                            IsRunning =true,
                            IsEnabled =true,
                            IsVisible = true
                        },
                        waitingLabel2,
                        DismissPopup
                    }
            };

            popupFrame.Content = popupStack;
            Content = popupFrame;
            /*#end*/
            StartUpdate();
        }

        /// <summary>
        /// Becomes true only through the cancel button, and is set before the closing handler runs.
        /// </summary>
        public bool Dismiss { get; internal set; } = false;

        public EventHandler SWaitingViewClosingEventHandler { get; set; }


        /// <summary>
        /// Token source of the running update loop; null when no loop has been started or after
        /// StopUpdate.
        /// </summary>
        CancellationTokenSource cts;

        public void StartUpdate()
        {
            if (cts != null)
            {
                // Cancelling the previous token ends the older loop during its delay, so two loops
                // never write the label at once.
                cts.Cancel();
            }
            cts = new CancellationTokenSource();
            // The returned task is not awaited. The first label write happens before StartUpdate
            // returns, because the async method runs synchronously up to its first await.
            UpdateAsync(cts.Token);
        }

        public void StopUpdate()
        {
            if (cts != null)
            {
                cts.Cancel();
            }
            // Setting the field to null makes a second StopUpdate a no-op and makes the next
            // StartUpdate create a fresh source.
            cts = null;
        }

        public async Task UpdateAsync(CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                waitingLabel2.Text = BuildWaitingStringFromDateTime(_startMeetingDatetime);
                // Passing the token makes cancellation end the delay at once by throwing
                // TaskCanceledException, instead of waiting out the second and then checking the
                // loop condition.
                await Task.Delay(1000, ct);
            }
        }


        private void DismissPopup_Clicked(object sender, EventArgs e)
        {
            StopUpdate();

            Dismiss = true;

            // The handler is invoked after the loop is stopped and Dismiss is set, so subscribers
            // see the final state.
            SWaitingViewClosingEventHandler?.Invoke(this, e);
        }


        private string BuildWaitingStringFromDateTime(DateTime startMeetingDatetime)
        {
            // ToLocalTime leaves a Local-kind value unchanged and treats an Unspecified one as
            // UTC, so the start time's Kind decides what is compared with DateTime.Now.
            TimeSpan timeToStart = startMeetingDatetime.ToLocalTime().Subtract(DateTime.Now);
            var localTime = startMeetingDatetime.ToLocalTime();

            // A start time that is now or in the past shows the "starting soon" text instead of a
            // time.
            if (timeToStart.Ticks <= 0)           
                return WaitingText2;            
            
            // Up to and including 24 hours ahead, only the clock time is shown. For example, a
            // start 3 hours ahead at 15:30 gives the first prefix followed by "15:30".
            if (Math.Abs(timeToStart.Ticks) > 0 && Math.Abs(timeToStart.TotalHours) <= 24)
                return $"{NextLessonStartAtText1}{localTime:HH:mm}" ;            

            // More than 24 hours ahead, the text adds the full date on a second line, with day and
            // month names from the current culture, followed by " alle " and the clock time.
            return $"{NextLessonStartAtText2}{localTime:dddd,d MMMM, yyyy} alle {localTime:HH:mm}";            
        }
    }
}
