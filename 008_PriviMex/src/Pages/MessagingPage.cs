/*
 * Shows a chat screen. A list bound to MessagingViewModel.Messages has a header button that runs
 * LoadLessRecentMessageCommand, and below it sits an input box. Both the send button and the
 * entry's Completed event run SendMessageCommand. The page's Title and IsBusy are bound to the
 * view model, which is built with the page's Navigation. When the view model reports a
 * CurrentMessage change, the list scrolls to that message on the main thread. Appearing and
 * disappearing are passed on to the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using PriviMex.ViewModels;
using PriviMex.Views.MessagingComponents;
using Xamarin.Forms.Xaml;
using PriviMex.Services;
using PriviMex.Views;
using PriviMex.WebSocketClient.Entities;
using System.Linq;

namespace PriviMex.Pages
{
    public class MessagingPage : BasePage
    {
        MessagingViewModel ViewModel =>
            BindingContext as MessagingViewModel;

        private MessagingListView _messagingListView;

        public MessagingPage()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            BackgroundColor = Color.WhiteSmoke;
            // Must come before the list and the buttons are built, since they read commands and
            // collections through ViewModel, which is null until then.
            BindingContext = new MessagingViewModel(Navigation);

            // Bindings
            this.SetBinding(IsBusyProperty, "IsBusy");
            this.SetBinding(TitleProperty, "Title");

            // Messages List
            _messagingListView = new MessagingListView()
            {
                ItemsSource = ViewModel.Messages,
                ItemTemplate = new DataTemplate(() =>
                {
                    BackgroundColor = Color.WhiteSmoke;

                    // The template runs once per cell created. Each binding path is looked up on
                    // the message item bound to that cell, not on the page's view model.
                    var messageCell = new MessageCell();

                    messageCell.SetBinding(MessageCell.TextColorProperty, "TextColor");
                    messageCell.SetBinding(MessageCell.TimeStampProperty, "TimeStamp");
                    messageCell.SetBinding(MessageCell.AuthorNameProperty, "AuthorName");
                    messageCell.SetBinding(MessageCell.TextProperty, "Text");
                    messageCell.SetBinding(MessageCell.StatusProperty, "Status");

                    return messageCell;
                }),
                SeparatorVisibility = SeparatorVisibility.None
            };

            // Putting SelectedItem back to null stops rows from staying highlighted; this raises
            // ItemSelected again with a null item, which only sets null once more.
            _messagingListView.ItemSelected += _messagingListView_ItemSelected;

            //Load More messages
            var loadMoreButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = "Meno recenti",
            };

            // Placed in the list header, the button sits above the oldest loaded message.
            loadMoreButton.Command = ViewModel.LoadLessRecentMessageCommand;

            _messagingListView.Header = new StackLayout()
            {
                Padding = new Thickness(5, 10, 5, 0),
                Children =
                {
                    loadMoreButton
                }
            };

            //Messaging Input box
            var messagingComponent = new SMessagingInputBox();

            // The entry's text is two-way bound to MessageToSend, which the send command reads
            // from the view model.
            messagingComponent.MessageTextInput.SetBinding(Xamarin.Forms.Entry.TextProperty, "MessageToSend");

            messagingComponent.SendButton.Command = ViewModel.SendMessageCommand;

            messagingComponent.MessageTextInput.Completed += (s, e) =>
            {
                // Pressing the keyboard's completion key sends the same way as the send button.
                ViewModel.SendMessageCommand.Execute(null);
            };

            var inputBoxSlider = new SlidingContainer
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    _messagingListView,
                    messagingComponent
                }
            };

            Content = inputBoxSlider;

            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ViewModel.CurrentMessage))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Skips scrolling when the list is empty; ScrollTo runs without animation.
                        if (ViewModel.Messages.Any())
                        {
                            _messagingListView.ScrollTo(ViewModel.CurrentMessage, ScrollToPosition.MakeVisible, false);
                        }
                    });
                }
            };
        }

        private void _messagingListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as MessagingListView).SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            // The null-conditional call skips notification if BindingContext is not a
            // MessagingViewModel.
            this.ViewModel?.OnAppearing();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            this.ViewModel?.OnDisappearing();

            base.OnDisappearing();
        }
    }
}
