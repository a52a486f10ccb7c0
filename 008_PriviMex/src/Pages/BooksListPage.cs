/*
 * Lists the books from BooksListViewModel as notification-capable cards; selecting one hands it to
 * the view model and clears the selection.
 */
using System;

using Xamarin.Forms;

using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.Item;

namespace PriviMex.Pages
{
    public class BooksListPage : BasePage
    {
        /// <summary>
        /// Reads through to the view model's flag, which OnAppearing resets to false.
        /// </summary>
        public bool IsOpeningRevision
        {
            get
            {
                return ViewModel.IsOpeningRevision;
            }
        }
        private BooksListViewModel ViewModel => BindingContext as BooksListViewModel;

        public BooksListPage(BooksListViewModel viewModel)
        {
            BindingContext = viewModel;
            this.SetBinding(TitleProperty, "Title");
			this.SetBinding(IsBusyProperty, "IsBusy");


            var content = new StackLayout
            {
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            
            content.Children.Add(MakeListView());
            Content = content;
        }

        SUnevenCollectionView MakeListView()
        {
            var booksListView = new SUnevenCollectionView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 8
                },
                SelectionMode = SelectionMode.Single,
                BackgroundColor = Color.WhiteSmoke,
            };
            // ItemsSource is assigned once from the view model, not bound, so replacing the
            // DravofenBooks collection will not refresh the list.
            booksListView.ItemsSource = ViewModel.DravofenBooks;
            booksListView.ItemTemplate = MakeBookItemDataTemplate();
            booksListView.SelectionChanged += (sender, args) =>
            {
                // Clearing SelectedItem below fires this handler again with an empty selection,
                // which returns here.
                if (args.CurrentSelection == null || args.CurrentSelection.Count == 0)
                    return;

                // The command gets no parameter, so the chosen book is set on SelectedItem before
                // the command runs.
                ViewModel.SelectedItem = (BookItem)args.CurrentSelection[0];
                ViewModel.BookSelectedCommand.Execute(null);

                // Clearing the selection lets the same book be tapped again.
                booksListView.SelectedItem = null;
            };
            
            return booksListView;
        }

        private DataTemplate MakeBookItemDataTemplate()
        {
            // Each card binds to properties of the book item by name: Name, IconSource, Message,
            // HasNotification, NotificationCount and Enabled.
            return new DataTemplate(() =>
            {
                var card = new SListViewCard();
                card.SetBinding(SListViewCard.TextProperty, "Name");
                card.SetBinding(SListViewCard.IconPathProperty, "IconSource");
                card.SetBinding(SListViewCard.MessageProperty, "Message");
                card.SetBinding(SListViewCard.HasNotificationProperty, "HasNotification");
                card.SetBinding(SListViewCard.NotificationCountProperty, "NotificationCount");
                card.SetBinding(SListViewCard.EnabledProperty, "Enabled");
                return card;
            });
        }

        protected override void OnAppearing()
        {
            // The flag is cleared each time the page appears, before the base handler runs.
            ViewModel.IsOpeningRevision = false;
            base.OnAppearing();
        }
    }
}
