/*
 * Shows a "how do you want to take part" popup with three status buttons (online, in class,
 * declined) and a cancel button. Each status button stores its EMeetingResponse value as an int in
 * NewStatus and raises SelectedInviteStatusEventHandler. Cancel raises the same event without
 * changing NewStatus, so a host tells cancel apart by the -1 start value. The online button is
 * enabled only for a room not yet started and not held only in the driving school. The in-class
 * button is disabled when the room has zero free seats. EventResponseButton styles each button by
 * using the response value as an index into InviteButtonStatusConfig.
 */
using System;
using PriviMex.Services;
using PriviMex.Util;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    /// <summary>
    /// Vista per la scelta dello stato del partecipante.
    /// </summary>
    public class InviteStatusView : ContentView
    {
        /// <summary>
        /// Assigned only in the constructor and used as the header label's text.
        /// </summary>
        private string headerText;

        /// <summary>
        /// Evento da catturare al click dei bottoni.
        /// </summary>
        public EventHandler SelectedInviteStatusEventHandler { get; set; }
        /// <summary>
        /// Stato corrente del partecipante.
        /// </summary>
        public int NewStatus { get; internal set; }

        /// <summary>
        /// Costruttore per la vista della scelta dello stato del partecipante.
        /// </summary>
        public InviteStatusView(AulaRoom aulaRoom)
        {
            headerText = "Come vuoi partecipare";
            // -1 marks "no choice made"; every status button overwrites it with a response value.
            NewStatus = -1;

            var onlineBtn = new EventResponseButton(EMeetingResponse.Online, "ic_pres_online.png");
            // Both conditions must hold; otherwise the button is disabled and, unlike the others,
            // gets no Clicked handler at all.
            if (aulaRoom.IsNotStarted() && !aulaRoom.IsLessonOnlyInDrivingShool)
            {
                onlineBtn.IsEnabled = true;
                onlineBtn.Clicked += OnlineStatusButton_Clicked;
            }
            else
            {
                onlineBtn.IsEnabled = false;
            }

            var drivingSchoolButton = new EventResponseButton(EMeetingResponse.Aula, "ic_pres_aula.png");

            // Only exactly zero free seats disables the button; any other value leaves it enabled
            // with its normal text.
            if (aulaRoom.PostiLiberi == 0)
            {
                drivingSchoolButton.IsEnabled = false;
                drivingSchoolButton.TextColor = Color.LightGray;
                // Both branches assign the same value, so on every platform the text becomes entry
                // 2 of InviteStatusText, replacing the text EventResponseButton set.
                if (Device.RuntimePlatform == "iOS")
                {
                    drivingSchoolButton.Text = InviteButtonStatusConfig.InviteStatusText[2];
                }
                else
                {
                    drivingSchoolButton.Text = InviteButtonStatusConfig.InviteStatusText[2];
                }
            }

            // Attached even when the button was disabled above; a disabled button does not raise
            // Clicked, so the handler runs only when seats are free.
            drivingSchoolButton.Clicked += DrivingSchoolStatusButton_Clicked;

            // The decline button has no conditions and is always enabled.
            var refusedButton = new EventResponseButton(EMeetingResponse.Declinato, "ic_assente.png");
            refusedButton.Clicked += RefusedStatusButton_Clicked;

            var cancelButton = new Button
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                Text = "Annulla"
            };
            cancelButton.Clicked += CancelButton_Clicked;

            // Single-column grid; rows 0 to 3 hold the three status buttons and then cancel.
            var buttonGridContainer = new Grid
            {
                HorizontalOptions = LayoutOptions.Start,
            };

            buttonGridContainer.Children.Add(onlineBtn, 0, 0);
            buttonGridContainer.Children.Add(drivingSchoolButton, 0, 1);
            buttonGridContainer.Children.Add(refusedButton, 0, 2);
            buttonGridContainer.Children.Add(cancelButton, 0, 3);

            var frameContainer = new Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(36, 0),
                CornerRadius = 4,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 5,
                    Children =
                    {
                        new Label
                        {
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalTextAlignment = TextAlignment.Start,
                            VerticalTextAlignment = TextAlignment.Center,
                            Text = headerText,
                            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                            FontAttributes = FontAttributes.Bold,
                            TextColor = Color.FromHex("#000000")
                        },
                        buttonGridContainer
                    }
                }
            };

            Content = frameContainer;
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Called without a null check, so the handler must be assigned first; NewStatus stays
            // -1 unless a status button was clicked earlier.
            SelectedInviteStatusEventHandler.Invoke(this, e);
        }

        private void OnlineStatusButton_Clicked(object sender, EventArgs e)
        {
            // The enum value is stored as an int, and the host compares NewStatus against it.
            NewStatus = (int)EMeetingResponse.Online;
            SelectedInviteStatusEventHandler.Invoke(this, e);
        }

        private void DrivingSchoolStatusButton_Clicked(object sender, EventArgs e)
        {
            NewStatus = (int)EMeetingResponse.Aula;
            SelectedInviteStatusEventHandler.Invoke(this, e);
        }

        private void RefusedStatusButton_Clicked(object sender, EventArgs e)
        {
            NewStatus = (int)EMeetingResponse.Declinato;
            SelectedInviteStatusEventHandler.Invoke(this, e);
        }
    }

    /// <summary>
    /// Bottone per la scelta del proprio stato.
    /// </summary>
    public class EventResponseButton : Button
    {
        /// <summary>
        /// The response value picks both the border colour and the label text from
        /// InviteButtonStatusConfig, so those arrays need an entry at each enum value used.
        /// </summary>
        public EventResponseButton(EMeetingResponse responseValue, string ImageUrl)
        {
            Margin = new Thickness(0, 4);

            ImageSource = MediaService.ResolveOSImagePath(ImageUrl);
            // Border colour is chosen per response, but the width set next is 0.
            BorderColor = InviteButtonStatusConfig.StatusButtonColor[(int)responseValue];
            BorderWidth = 0;
            CornerRadius = 8;
            BackgroundColor = Color.White;
            // iOS buttons size to their content from the start edge; other platforms stretch them
            // across the row.
            HorizontalOptions = Device.RuntimePlatform == "iOS" ? LayoutOptions.StartAndExpand : LayoutOptions.FillAndExpand;
            // Text colour always comes from fixed entry 4, the same for every response, so
            // StatusButtonColor needs at least five entries.
            TextColor = InviteButtonStatusConfig.StatusButtonColor[4];
            Text = InviteButtonStatusConfig.InviteStatusText[(int)responseValue];
        }
    }
}
