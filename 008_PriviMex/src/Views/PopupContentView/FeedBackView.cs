/*
 * Builds a feedback popup in code with five on/off reasons and Cancel/Send buttons, all laid out
 * once in the constructor. Each button stores a result in the public FeedBackText property and
 * then raises FeedbackViewClosingEventHandler. The host reads FeedBackText from that callback.
 * Send fills it with a bullet list of the toggled reasons from BuildSubjectsString. Cancel clears
 * it to an empty string.
 */
using System;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    /// <summary>
    /// The five switches are separate fields rather than a collection, so adding a reason means a
    /// new constant, field, layout row and branch in BuildSubjectsString.
    /// </summary>
    public class FeedBackView : ContentView
    {
        #region "Private Const"

        /// <summary>
        /// These constants set only the on-screen labels; BuildSubjectsString writes its own copies
        /// of the reason texts, so editing one does not change the other.
        /// </summary>
        const string headerFeedBackView = "Il tuo feedback è utile.";
        const string feedbackTextOne = "Non è facile da usare";
        const string feedbackTextTwo = "Non è completa";
        const string feedbackTextThree = "Non è utile";
        const string feedbackTextFour = "Non prepara all'esame";
        const string feedbackTextFive = "Non trovo il materiale di cui ho bisogno";
        const string cancelButtonText = "ANNULLA";
        const string sendButtonText = "INVIA";

        #endregion

        #region "Public Properties"

        /// <summary>
        /// Holds the result of the last button press; it stays null until a button is clicked,
        /// unless a caller sets it.
        /// </summary>
        public string FeedBackText { get; set; }
        /// <summary>
        /// Raised by both buttons with the view as sender, so the subscriber tells Send from Cancel
        /// by checking FeedBackText.
        /// </summary>
        public EventHandler FeedbackViewClosingEventHandler { get; set; }

        #endregion

        #region "Private Members"

        /// <summary>
        /// All five start untoggled and are read only when Send is clicked; nothing resets them, so
        /// the same instance keeps earlier choices.
        /// </summary>
        private Switch feedbackOneSwitch;
        private Switch feedbackTwoSwitch;
        private Switch feedbackThreeSwitch;
        private Switch feedbackFourSwitch;
        private Switch feedbackFiveSwitch;
        private Button cancelFeedbackButton;
        private Button sendFeedbackButton;

        #endregion

        #region "Constructor"

        public FeedBackView()
        {
            feedbackOneSwitch = new Switch { IsToggled = false };
            feedbackTwoSwitch = new Switch { IsToggled = false };
            feedbackThreeSwitch = new Switch { IsToggled = false };
            feedbackFourSwitch = new Switch { IsToggled = false };
            feedbackFiveSwitch = new Switch { IsToggled = false };

            // StartAndExpand on Cancel takes the spare width of the button row, pushing Send (End)
            // to the right edge.
            cancelFeedbackButton = new Button() { BackgroundColor = Color.Transparent, TextColor = Color.FromHex("#004E90"), Text = cancelButtonText, HorizontalOptions = LayoutOptions.StartAndExpand };
            cancelFeedbackButton.Clicked += OnButtonCancelFeedBack_Clicked;

            sendFeedbackButton = new Button() { BackgroundColor = Color.Transparent, TextColor = Color.FromHex("#004E90"), Text = sendButtonText, HorizontalOptions = LayoutOptions.End };
            sendFeedbackButton.Clicked += OnButtonSendFeedBack_Clicked;

            // The white centred Frame holds a vertical stack: the header, one horizontal row per
            // switch and label, then the button row.
            Content = new Frame()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(15,10),
                Content = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Children =
                    {
                        //Headers of the feedback form
                        new Label(){ Text = headerFeedBackView, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)), TextColor = Color.FromHex("#000000")},
                        
                        //row 1
                        new StackLayout(){ 
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Start,
                            Children ={ 
                                feedbackOneSwitch,
                                new Label(){ Text = feedbackTextOne, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)), TextColor = Color.FromHex("#000000")}
                            }
                        },
                        //row 2
                        new StackLayout(){  
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Start,
                            Children ={  
                                feedbackTwoSwitch,
                                new Label(){ Text = feedbackTextTwo, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)), TextColor = Color.FromHex("#000000")}
                            }
                        },
                        //row 3
                        new StackLayout(){ 
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Start,
                            Children ={  
                                feedbackThreeSwitch,
                                new Label(){ Text = feedbackTextThree, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)), TextColor = Color.FromHex("#000000")}
                            }
                        },
                        //row 4
                        new StackLayout(){ 
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Start,
                            Children ={
                                feedbackFourSwitch,
                                new Label(){ Text = feedbackTextFour, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)), TextColor = Color.FromHex("#000000")}
                            }
                        },
                        //row 5
                        new StackLayout(){ 
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Start,
                            Children ={
                                feedbackFiveSwitch,
                                new Label(){ Text = feedbackTextFive, FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)), TextColor = Color.FromHex("#000000")}
                            }
                        },
                        //row 6
                        new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Margin = new Thickness(0, 10, 0, 0),
                            Children = {
                                cancelFeedbackButton,
                                sendFeedbackButton
                            }
                        },
                    }
                }
            };
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Public, so code can also call it directly to produce FeedBackText and close the view
        /// without a tap.
        /// </summary>
        public void OnButtonSendFeedBack_Clicked(object sender, EventArgs e)
        {
            // Built before the event is raised, so the subscriber already sees the final text.
            FeedBackText = this.BuildSubjectsString();

            //Close the view

            FeedbackViewClosingEventHandler?.Invoke(this, e);
        }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Clears any earlier result so a host reading FeedBackText after cancelling gets nothing
        /// from a previous Send.
        /// </summary>
        void OnButtonCancelFeedBack_Clicked(object sender, EventArgs e)
        {
            // An empty string, unlike Send with nothing toggled, which gives a lone line break;
            // hosts can tell the two apart.
            FeedBackText = string.Empty;

            FeedbackViewClosingEventHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Concatenates one " - reason" line, ended with CRLF, per toggled switch in fixed order
        /// one to five, then adds a closing blank line.
        /// </summary>
        string BuildSubjectsString()
        {
            string buildString = string.Empty;

            // Plain assignment works here because buildString is still empty at this point, so it
            // acts the same as appending.
            if (this.feedbackOneSwitch.IsToggled)
            {
                buildString = " - Non è facile da usare" + "\r\n";
            }

            if (this.feedbackTwoSwitch.IsToggled)
            {
                buildString += " - Non è completa" + "\r\n";
            }

            if (this.feedbackThreeSwitch.IsToggled)
            {
                buildString += " - Non è utile" + "\r\n";
            }

            if (this.feedbackFourSwitch.IsToggled)
            {
                buildString += " - Non prepara all'esame" + "\r\n";
            }

            if (this.feedbackFiveSwitch.IsToggled)
            {
                buildString += " - Non trovo il materiale di cui ho bisogno" + "\r\n";
            }

            // Always appended. With switches two and four on, the result is " - Non è completa\r\n
            // - Non prepara all'esame\r\n\r\n". With none on, it is just "\r\n".
            buildString += "\r\n";

            return buildString;
        }
        #endregion

    }
}
