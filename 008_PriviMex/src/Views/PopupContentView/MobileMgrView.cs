/*
 * Shows a picker of three web-service choices and an OK button, and maps the chosen label to an
 * ETipoMobileMgr value kept in tipoMobileMgr. Changing the picker selection only updates that
 * property. Pressing OK invokes SelectedServiceEventHandler with this view as sender, so the
 * listener reads tipoMobileMgr at that moment.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class MobileMgrView: ContentView
    {
        public EventHandler SelectedServiceEventHandler { get; set; }

        public ETipoMobileMgr tipoMobileMgr { get; set; }

        public MobileMgrView()
        {
            tipoMobileMgr = ETipoMobileMgr.Check;

            // The keys are both the texts shown in the picker and the lookup back to the enum
            // value, so a label and its mapping change together here.
            var keyValues =
                new Dictionary<String, ETipoMobileMgr>
                {
                    { "Locale", ETipoMobileMgr.Locale },
                    { "Locale DBMS", ETipoMobileMgr.Check },
                    { "Milano", ETipoMobileMgr.Milano }
                };
                               
            Picker pickerMobileMgrList; 

            Button b = new Button
            {
                Text = "OK"
            };

            b.Clicked += CloseButton_Clicked;

            pickerMobileMgrList = new Picker
            {
                Title = "Scegli il servizio web da utilizzare"
            };

            foreach (var key in keyValues.Keys)
            {
                pickerMobileMgrList.Items.Add(key);
            }

            // Set before the SelectedIndexChanged handler is attached, so that handler does not
            // fire for this initial choice and tipoMobileMgr keeps the Check value assigned above.
            pickerMobileMgrList.SelectedIndex = 1;

            var frame
                = new Frame
                {
                    HeightRequest = 240,
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(15, 0, 15, 0)
                };

            var contentLayout =
                new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        pickerMobileMgrList,
                        b
                    }
                };
            
            frame.Content = contentLayout;
            this.Content = frame;

            pickerMobileMgrList.SelectedIndexChanged +=
                (sender, args) => 
                {
                    // The item text is looked up in keyValues, and every picker item was added
                    // from its keys, so the text always has a matching entry.
                    var selectedItem = pickerMobileMgrList.Items[pickerMobileMgrList.SelectedIndex];

                    tipoMobileMgr = keyValues[selectedItem];
                };
        }

        void CloseButton_Clicked(object sender, EventArgs e)
        {
            SelectedServiceEventHandler.Invoke(this, e);
        }
    }
}
