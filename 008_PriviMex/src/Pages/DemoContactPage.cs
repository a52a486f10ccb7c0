/*
 * Shows a driving school's demo contact. At first the page holds only a loader and an empty-state
 * image and text, whose visibility follows the view model. When the view model reports a new
 * DrivingSchool, the content is rebuilt with a more-info card, an optional yes/no interest
 * question and a chat area. The chat area holds a message list, a no-messages placeholder and an
 * input box. A change to Messages then reveals the list and scrolls to the newest message.
 * LoadCommand runs on every appearance, and the view model is disposed on every disappearance.
 */
using System.Linq;
using FFImageLoading.Forms;
using PriviMex.ContactDemo.Chat;
using PriviMex.Model.Entities;
using PriviMex.Selector;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.MessagingComponents;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class DemoContactPage : BasePage
    {
        private DemoContactViewModel ViewModel => BindingContext as DemoContactViewModel;

        /// <summary>
        /// These fields stay null until the DrivingSchool branch of the PropertyChanged handler
        /// builds the chat area. The Messages branch checks messagingListView for that reason.
        /// </summary>
        private MessagingListView messagingListView;
        private StackLayout emptyLayout;
        private SMessagingInputBox inputBox;
        private DataTemplate incomingTemplate;
        private DataTemplate outcomingTemplate;

        public DemoContactPage(DemoContactViewModel viewModel)
        {
            BindingContext = viewModel;
            // nameof yields only "Title"; the binding resolves that name against BindingContext,
            // which is the view model passed in.
            this.SetBinding(TitleProperty, nameof(viewModel.Title));
            this.SetBinding(IsBusyProperty, nameof(viewModel.IsBusy));

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var loader = new SActivityIndicator();
            // The loader spins and is visible only while the view model's IsRunning is true.
            loader.SetBinding(ActivityIndicator.IsRunningProperty, nameof(viewModel.IsRunning));
            loader.SetBinding(IsVisibleProperty, nameof(viewModel.IsRunning));

            contentLayout.Children.Add(loader);

            var imgEmpty = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath("ic_chat_grey.png"),
                HeightRequest = 128,
                Aspect = Aspect.AspectFit,
                Opacity = 0.3
            };

            var lblEmpty = new Label()
            {
                Text = "Al momento non ci sono autoscuole interessate nelle vicinanze. Usa la funzione di ricerca autoscuole per trovare quella più vicina a te.",
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            // The image and the text share one flag, so they appear and vanish together.
            lblEmpty.SetBinding(IsVisibleProperty, nameof(viewModel.NoDemoContactIsVisible));
            imgEmpty.SetBinding(IsVisibleProperty, nameof(viewModel.NoDemoContactIsVisible));

            contentLayout.Children.Add(imgEmpty);
            contentLayout.Children.Add(lblEmpty);

            Content = contentLayout;

            // Reacts to two properties: Messages updates the existing chat list, and DrivingSchool
            // rebuilds the whole page content.
            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ViewModel.Messages))
                {
                    // The view updates are posted to the main thread so they run there whatever
                    // thread raised the event.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Nothing changes while the list is empty or not built yet, so the
                        // placeholder stays in view. emptyLayout is created together with
                        // messagingListView, so it is set whenever this branch runs.
                        if (ViewModel.Messages.Any() && messagingListView != null)
                        {
                            emptyLayout.IsVisible = false;
                            messagingListView.IsVisible = true;
                            // Jumps without animation so the last message is in view after each
                            // update.
                            messagingListView.ScrollTo(ViewModel.Messages.Last(), ScrollToPosition.MakeVisible, false);
                        }
                    });
                }

                if (e.PropertyName == nameof(ViewModel.DrivingSchool))
                {
                    // Drops the loader and the empty-state views. Each DrivingSchool change
                    // rebuilds every card, template and list from scratch.
                    contentLayout.Children.Clear();
                    contentLayout.VerticalOptions = LayoutOptions.FillAndExpand;

                    var moreInfo = new SMoreInfo("Più info sull'autoscuola");
                    var moreInfoCard = new CardView
                    {
                        Margin = new Thickness(3, 2),
                        Padding = new Thickness(10, 10),
                        VerticalOptions = LayoutOptions.Fill,
                        Content = moreInfo
                    };

                    moreInfoCard.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = ViewModel.OpenDrivingSchoolPageCommand
                    });

                    contentLayout.Children.Add(moreInfoCard);

                    // The question is added only if there is no answer yet. Its card then also
                    // follows ButtonAnswerIsVisible, so it can hide after the user answers without
                    // a rebuild.
                    if (!ViewModel.DemoContactHasAnswer)
                    {
                        var sqInterested = new SQuestionYN("Questa autoscuola è interessata a te. Vuoi essere contattato?");

                        sqInterested.ButtonYes.Command = ViewModel.InterestedInCommand;
                        // Both buttons share one command, and the parameter true or false carries
                        // the user's answer.
                        sqInterested.ButtonYes.CommandParameter = true;
                        sqInterested.ButtonNo.Command = ViewModel.InterestedInCommand;
                        sqInterested.ButtonNo.CommandParameter = false;

                        CardView interestedCard = new CardView
                        {
                            Margin = new Thickness(3, 2),
                            Padding = new Thickness(10, 10),
                            VerticalOptions = LayoutOptions.Fill,
                            Content = sqInterested
                        };

                        interestedCard.SetBinding(IsVisibleProperty, nameof(ViewModel.ButtonAnswerIsVisible));

                        contentLayout.Children.Add(interestedCard);
                    }

                    // Order matters: the templates must exist before the list's selector takes
                    // them, and all three views must exist before the container below holds them.
                    SetupDataTemplates();
                    SetupMessagingListView();
                    SetupEmptyLayout();
                    SetupInputBox();

                    var messagingCard = new SlidingContainer()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Children = {
                            messagingListView,
                            emptyLayout,
                            inputBox
                        }
                    };

                    contentLayout.Children.Add(messagingCard);

                    // Assigned again so that the page shows the rebuilt layout.
                    Content = contentLayout;
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first.
            ViewModel.LoadCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Disposes the view model each time the page leaves the screen.
            ViewModel.Dispose();
        }

        private void SetupMessagingListView()
        {
            messagingListView = new MessagingListView
            {
                ItemsSource = ViewModel.Messages,
                IsVisible = false,
                HasUnevenRows = true,
                ItemTemplate = new SDemoContactChatMessageSelector
                {
                    OutcomingTemplate = outcomingTemplate,
                    IncomingTemplate = incomingTemplate
                },
                SeparatorVisibility = SeparatorVisibility.None,
            };
            // The handler clears every selection at once, so messages behave as rows that cannot
            // stay selected.
            messagingListView.ItemSelected += MessagingListView_ItemSelected;
        }

        private void MessagingListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as MessagingListView).SelectedItem = null;
        }

        private void SetupDataTemplates()
        {
            // The selector picks one of the two templates per message; both bind the same Text and
            // Timestamp properties of SContactDemoMessage.
            incomingTemplate = new DataTemplate(() =>
            {
                var cell = new SIncomingMessageViewCell();
                cell.SetBinding(SIncomingMessageViewCell.TextProperty, nameof(SContactDemoMessage.Text));
                cell.SetBinding(SIncomingMessageViewCell.TimestampProperty, nameof(SContactDemoMessage.Timestamp));

                return cell;
            });

            outcomingTemplate = new DataTemplate(() =>
            {
                var cell = new SOutcomingMessageViewCell();
                cell.SetBinding(SOutcomingMessageViewCell.TextProperty, nameof(SContactDemoMessage.Text));
                cell.SetBinding(SOutcomingMessageViewCell.TimestampProperty, nameof(SContactDemoMessage.Timestamp));

                return cell;
            });
        }

        private void SetupEmptyLayout()
        {
            // This placeholder is visible from the start, and the Messages branch of the
            // PropertyChanged handler hides it once there are messages to show.
            emptyLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new CachedImage {
                        Source = MediaService.ResolveOSImagePath("ic_chat_grey.png"),
                        HeightRequest = 128,
                        Aspect = Aspect.AspectFit,
                        Opacity = 0.3
                    },
                    new Label
                    {
                        Text = "Non ci sono messaggi. Scrivi per primo all'autoscuola!",
                        TextColor = Color.FromHex("#000000"),
                        HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
                    }
                }
            };
        }

        private void SetupInputBox()
        {
            inputBox = new SMessagingInputBox
            {
                VerticalOptions = LayoutOptions.End
            };

            // Two-way entry text is not assumed here; the command reads MessageToSend from the
            // view model, which this binding keeps in step with the entry.
            inputBox.MessageTextInput.SetBinding(Entry.TextProperty, nameof(ViewModel.MessageToSend));
            inputBox.SendButton.Command = this.ViewModel.SendChatMessageCommand;

            // Return on the keyboard sends like the send button, with a null parameter in both
            // cases.
            inputBox.MessageTextInput.Completed += (se, ev) => {
                ViewModel.SendChatMessageCommand.Execute(null);
            };
        }
    }
}
