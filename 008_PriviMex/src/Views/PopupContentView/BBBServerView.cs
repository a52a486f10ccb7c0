/*
 * Lets the user pick one of three named web service base addresses from a Picker and confirm with
 * OK. The Picker lists the dictionary's names, and each selection change looks the chosen name up
 * to store its address in tipoBBBServer. OK raises SelectedServiceEventHandler, and the host reads
 * tipoBBBServer at that point.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    /// <summary>
    /// Vista per la scelta del server webbs.
    /// </summary>
    public class BBBServerView : ContentView
    {
        /// <summary>
        /// Tipo del server Webbbs.
        /// </summary>
        public string tipoBBBServer { get; set; }

        /// <summary>
        /// Evento da catturare al click del bottone.
        /// </summary>
        public EventHandler SelectedServiceEventHandler { get; set; }

        /// <summary>
        /// Costruttore per la vista della scelta del server webbbs.
        /// </summary>
        public BBBServerView()
        {
            // Starting value equals the address of the second dictionary entry, matching
            // SelectedIndex = 1 set below, so property and picker agree before any change.
            tipoBBBServer = "https://api-local.example/dataprovider.dll/bbb/";

            // Display names map to addresses; the picker shows only the names.
            var keyValues = new Dictionary<string, string>()
            {
                { "Locale Test" , "http://api.example:8080/dataprovider.dll/bbb/" },
                { "Locale DBMS" , "https://api-local.example/dataprovider.dll/bbb/" },
                { "Milano" , "http://api.example/dataprovider.dll/bbb/" }
            };

            var pickerBBBServerList = new Picker
            {
                Title = "Scegli il servizio web da utilizzare"
            };

            var closeButton = new Button
            {
                Text = "OK"
            };

            closeButton.Clicked += CloseButton_Clicked;

            // Items are added in the dictionary's key enumeration order. The change handler maps
            // back by name lookup, not by position.
            foreach (var k in keyValues.Keys)
            {
                pickerBBBServerList.Items.Add(k);
            }

            // Set before the SelectedIndexChanged handler is attached further down, so this
            // assignment does not run it and tipoBBBServer keeps the matching starting value.
            pickerBBBServerList.SelectedIndex = 1;

            // Fixed height of 240 for the frame holding the picker and the button.
            var frameContainer = new Frame
            {
                HeightRequest = 240,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 0),
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,

                    Children =
                    {
                        pickerBBBServerList,
                        closeButton
                    }
                }
            };

            Content = frameContainer;

            //Eseguo sul cambiamento dell'oggetto Picker
            pickerBBBServerList.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                // Reads the displayed name at the new index, then uses it as the dictionary key to
                // get the address.
                string key = pickerBBBServerList.Items[pickerBBBServerList.SelectedIndex];
                tipoBBBServer = keyValues[key];
            };
        }


        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Invoked without a null check, so the host must assign SelectedServiceEventHandler
            // before OK can be tapped.
            SelectedServiceEventHandler.Invoke(this, e);
        }
    }
}
