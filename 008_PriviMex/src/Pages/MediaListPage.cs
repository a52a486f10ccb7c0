/*
 * Lists the media items from App.BookInfo.MediaItemsForHomePageMenu as cards and passes a tapped
 * item to the MediaListViewModel's MediaSelectedCommand. The list is checked only once, in the
 * constructor. If it is empty, the page shows a centred message saying the feature is not enabled
 * for the account, and the content is not rebuilt later.
 */
using Xamarin.Forms;
using System;
using PriviMex.Views;
using PriviMex.ViewModels;
using System.Linq;
using PriviMex.Views.Item;

namespace PriviMex.Pages
{
    public class MediaListPage : BasePage
    {
        private const string ErrorLabelText = "Funzione non abilitata per il tuo account.";
        private MediaListViewModel ViewModel => BindingContext as MediaListViewModel;

        public MediaListPage()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            BindingContext = new MediaListViewModel(Navigation);
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));
            this.SetBinding(TitleProperty, nameof(ViewModel.Title));

            // Items added to the collection after construction will not replace the empty-state
            // message, because this branch is taken only once.
            if (App.BookInfo.MediaItemsForHomePageMenu.Any())
            {
                var mediaListView = new SUnevenCollectionView
                {
                    ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 8 },
                    BackgroundColor = Color.WhiteSmoke,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ItemsSource = App.BookInfo.MediaItemsForHomePageMenu,
                    SelectionMode = SelectionMode.Single,
                    ItemTemplate = MakeMediaItemDataTemplate()
                };

                mediaListView.SelectionChanged += (object sender, SelectionChangedEventArgs args) =>
                {
                    // Clearing SelectedItem below raises SelectionChanged a second time with an
                    // empty selection, and this guard ignores that second event.
                    if (args.CurrentSelection == null || args.CurrentSelection.Count == 0)
                        return;

                    ViewModel.MediaSelectedCommand.Execute(args.CurrentSelection[0]);
                    // Resetting the selection lets the same card be tapped again and keeps it from
                    // staying highlighted.
                    mediaListView.SelectedItem = null;
                };

                Content = mediaListView;
            }
            else
            {
                // Empty page
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label
                        {
                            Text = ErrorLabelText,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            TextColor = Color.FromHex("#000000")
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Each generated card binds the Name, Message and IconSource of the item it displays, and
        /// the template function runs once for each card created.
        /// </summary>
        private DataTemplate MakeMediaItemDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var card = new SListViewCard();
                card.SetBinding(SListViewCard.TextProperty, "Name");
                card.SetBinding(SListViewCard.MessageProperty, "Message");
                card.SetBinding(SListViewCard.IconPathProperty, "IconSource");
                return card;
            });
        }
    }
}
