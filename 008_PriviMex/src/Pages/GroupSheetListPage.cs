/*
 * Shows the current section's groups as a vertical list of cards, or a centred message when there
 * are no groups. The constructor sets the view model as BindingContext before anything reads
 * `ViewModel`, then builds the layout once from `Groups.Count`. Tapping a card passes that group
 * to `OpenSheetListCommand` and clears the selection. Every time the page appears, `RefreshItems`
 * is called, but the choice between list and message is not made again.
 */
using System;
using Xamarin.Forms;
using PriviMex.Views;
using PriviMex.ViewModels;
using PriviMex.Views.Item;

namespace PriviMex.Pages
{
    public class GroupSheetListPage : BasePage
    {
        #region ViewModel

        /// <summary>
        /// Casts BindingContext on every read, so it returns null if the context is not a
        /// `GroupSheetListViewModel`.
        /// </summary>
        GroupSheetListViewModel ViewModel
        {
            get { return BindingContext as GroupSheetListViewModel; }
            set { BindingContext = value; }
        }
        #endregion

        /// <summary>
        /// Italian message shown in place of the list when the group count is zero at construction.
        /// </summary>
        const string NoSheetLabelText = "Non sono presenti schede in questa sezione.";

        public GroupSheetListPage(GroupSheetListViewModel viewModel)
        {
            // An empty back-button title here means pages pushed on top of this one show only the
            // arrow, not this page's title.
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // Must come before the layout is built, because `MakeLayoutView` and the constructor
            // read `ViewModel.Groups` through this context.
            BindingContext = viewModel;

            //Assign the background color of the page.
            BackgroundColor = Color.WhiteSmoke;

            //Binding the Page's Title property to the ViewModel's Title property
            this.SetBinding(ContentPage.TitleProperty, "Title");

            //Binding the Page's IsBusy property to the ViewModel's IsBusy property
            this.SetBinding(ContentPage.IsBusyProperty, "IsBusy");

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            //Add a view (another layout) according to the actual Model count.
            stackLayout.Children.Add(MakeLayoutView(ViewModel.Groups.Count));

            Content = stackLayout;
        }

        #region Methods

        /// <summary>
        /// Returns the list when `groupCount` is above zero and the label otherwise. A negative
        /// count also gives the label.
        /// </summary>
        Xamarin.Forms.View MakeLayoutView(int groupCount)
        {
            if (groupCount > 0)
            {
                var groupsListView = new SUnevenCollectionView()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                    {
                        ItemSpacing = 8,
                    },
                    SelectionMode = SelectionMode.Single,
                    BackgroundColor = Color.WhiteSmoke,
                    ItemsSource = ViewModel.Groups,
                    ItemTemplate = MakeGroupItemDataTemplate()
                };

                // Single-selection tap handler. It turns a selection into a command call, not a
                // lasting highlight.
                groupsListView.SelectionChanged += (sender, args) =>
                {
                    // Setting `SelectedItem` to null below raises `SelectionChanged` again with an
                    // empty selection. This guard ends that second call without running the
                    // command twice.
                    if (args.CurrentSelection == null || args.CurrentSelection.Count == 0)
                    {
                        return;
                    }
                    // The cast requires every item in `Groups` to be a `GroupItem`; any other item
                    // type throws here.
                    ViewModel.OpenSheetListCommand.Execute((GroupItem)args.CurrentSelection[0]);
                    // Clearing the selection lets the same group be tapped again later. A selected
                    // item would not raise `SelectionChanged` again.
                    groupsListView.SelectedItem = null;
                };

                return groupsListView;
            }
            else
            {
                return new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = NoSheetLabelText,
                    TextColor = Color.FromHex("#000000")
                };
            }
        }

        /// <summary>
        /// Each card binds its text, message, icon, notification badge and enabled state to the
        /// same-named properties of the group item it shows.
        /// </summary>
        DataTemplate MakeGroupItemDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var slistviewViewCard = new SListViewCard();

                slistviewViewCard.SetBinding(SListViewCard.TextProperty, new Binding("Name"));
                slistviewViewCard.SetBinding(SListViewCard.MessageProperty, new Binding("Message"));
                slistviewViewCard.SetBinding(SListViewCard.IconPathProperty, new Binding("IconPath"));
                slistviewViewCard.SetBinding(SListViewCard.HasNotificationProperty, new Binding("HasNotification"));
                slistviewViewCard.SetBinding(SListViewCard.NotificationCountProperty, new Binding("NotificationCount"));
                slistviewViewCard.SetBinding(SListViewCard.EnabledProperty, new Binding("Enabled"));

                return slistviewViewCard;

            });
        }
        #endregion

        #region Overrides

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Null-conditional, so nothing happens if the binding context was replaced with
            // another type.
            ViewModel?.RefreshItems();

        }
        #endregion
    }
}
