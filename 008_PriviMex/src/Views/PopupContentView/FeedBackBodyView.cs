/*
 * Builds a white framed popup body with a heading, a text editor and two buttons, and reports the
 * outcome through one closing callback. Either button writes FeedBackExtraBody first and then
 * invokes FeedbackBodyViewClosingEventHandler, so a listener reads the property inside its
 * callback: the editor text after sending, null after cancelling. The callback is a plain settable
 * property rather than an event, so assigning it replaces any earlier listener.
 */
using System;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class FeedBackBodyView : ContentView
    {
        #region Constant fields
        private const String headerFeedBackEditor   = "Segnala problemi o suggerimenti";
        private const String notNowButtonText       = "NON ADESSO";
        private const String sendButtonText         = "INVIA";
        #endregion

        #region Private properties
        private Editor feedbackEditor;
        private Button cancelFeedbackButton;
        private Button sendFeedbackButton;
        #endregion

        #region Public properties
        /// <summary>
        /// Only the two button handlers write it, so it keeps its previous value, null at first,
        /// until one of them runs.
        /// </summary>
        public string FeedBackExtraBody { get; set; }
        
        /// <summary>
        /// Invoked with this view as sender by both buttons; when it is unset, clicks still update
        /// FeedBackExtraBody but no one is told.
        /// </summary>
        public EventHandler FeedbackBodyViewClosingEventHandler { get; set; }
        #endregion

        public FeedBackBodyView()
        {
            // Text starts as the empty string, so sending without typing yields an empty string,
            // which a listener can tell apart from the null left by cancelling.
            feedbackEditor = new Editor
            {
                BackgroundColor = Color.White,
                Text = string.Empty,
                HeightRequest = 200,
                WidthRequest = 200,
                TextColor = Color.Black
            };

            cancelFeedbackButton = new Button {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                Text = notNowButtonText,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            cancelFeedbackButton.Clicked += OnButtonCancelFeedBack_Clicked;

            sendFeedbackButton = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                Text = sendButtonText,
                HorizontalOptions = LayoutOptions.End
            };

            sendFeedbackButton.Clicked += OnButtonSendFeedBack_Clicked;

            var frame = new Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 10)
            };

            // StartAndExpand on the cancel button takes the free width of the horizontal row,
            // which pushes the End-aligned send button to the right edge.
            var contentLayout =
                new StackLayout
                {
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Children = {                                    
                                    new Label{ Text  = headerFeedBackEditor,
                                               FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                               TextColor = Color.FromHex("#000000") },
                                    feedbackEditor,
                                    new StackLayout{ HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal, Children = {                                                            cancelFeedbackButton,
                                                            sendFeedbackButton } }
                               }
                };

            frame.Content = contentLayout;
            this.Content = frame;
        }


        void OnButtonSendFeedBack_Clicked(object sender, EventArgs e)
        {
            // Stored before the callback runs so the listener sees the text that was sent.
            FeedBackExtraBody = feedbackEditor.Text;

            if (FeedbackBodyViewClosingEventHandler != null)
                FeedbackBodyViewClosingEventHandler.Invoke(this, e);
        }

        void OnButtonCancelFeedBack_Clicked(object sender, EventArgs e)
        {
            // Cleared rather than left alone, so text from an earlier send does not survive a
            // cancel.
            FeedBackExtraBody = null;
            if (FeedbackBodyViewClosingEventHandler != null)
                FeedbackBodyViewClosingEventHandler.Invoke(this, e);
        }
    }
}
