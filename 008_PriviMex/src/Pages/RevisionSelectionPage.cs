/*
 * Lets the user pick topics for a revision session. A "select all" card with a checkbox sits above
 * a list of selectable topic cards. Ticking or clearing the checkbox calls `SelectAll` with the
 * new state. Each card's `Selected` flag is bound two-way to its item. The toolbar button's icon
 * comes from the view model's `ToolbarIcon`, and clicking it runs `StartRevisionCommand` with no
 * parameter. The view model receives the page's `Navigation` before it becomes the BindingContext.
 */
using System;
using Xamarin.Forms;
using PriviMex.Views;
using PriviMex.ViewModels;
using PriviMex.Services;
using FFImageLoading.Forms;
using IntelliAbb.Xamarin.Controls;

namespace PriviMex.Pages
{
    public class RevisionSelectionPage : BasePage
    {
        #region ViewModel

        /// <summary>
        /// Read-only cast of BindingContext; it is null if the context is some other type.
        /// </summary>
        RevisionSelectionViewModel ViewModel { get => BindingContext as RevisionSelectionViewModel; }

        #endregion

        /// <summary>
        /// Kept as a field so the change handler can read the checkbox's current state.
        /// </summary>
        Checkbox checkBox;

        public RevisionSelectionPage(RevisionSelectionViewModel viewModel)
        {
            //Almost always, you want to assign viewModel.Navigation to render the page.
            //Assure this is called once to avoid multiple rendering load.
            viewModel.SetNavigation(Navigation);

            BindingContext = viewModel;

            //Binding the Page's Title property to the ViewModel's Title property
            this.SetBinding(ContentPage.TitleProperty, "Title");

            //Binding the Page's IsBusy property to the ViewModel's IsBusy property
            this.SetBinding(ContentPage.IsBusyProperty, "IsBusy");

            // Has no text; only the bound icon identifies the button.
            var saveButtonMenuItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
            };

            saveButtonMenuItem.SetBinding(MenuItem.IconImageSourceProperty, "ToolbarIcon");

            saveButtonMenuItem.Clicked += (s, e) =>
            {
                ViewModel.StartRevisionCommand.Execute(null);
            };

            ToolbarItems.Add(saveButtonMenuItem);

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var select_all_image = new CachedImage()
            {
                Source = MediaService.ResolveOSImagePath("ic_select_all.png"),
                Aspect = Aspect.AspectFit
            };

            // Starts unchecked, so the first tap calls `SelectAll(true)`.
            checkBox = new Checkbox
            {
                Design = Design.Native,
                IsChecked = false,
                CheckColor = Color.FromHex("#004E90"),
                OutlineColor = Color.FromHex("#004E90"),
                FillColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            // Subscribed after construction so that setting `IsChecked = false` in the initializer
            // does not call `SelectAll`.
            checkBox.IsCheckedChanged += CheckBox_IsCheckedChanged;

            var select_all_label = new Label
            {
                Text = "Seleziona tutti gli argomenti",
                TextColor = Color.FromHex("#000000"),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };

            var revision_card = new CardView();
            // Horizontal row: a 48-wide icon column, a label column that takes the remaining
            // width, and a 48-wide checkbox column. The negative margin pulls the row outward past
            // the card's inner spacing.
            var card_grid = new StackLayout
            {
                Margin = -10,
                Orientation = StackOrientation.Horizontal
            };
            card_grid.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 48,
                Children = { select_all_image }
            });
            card_grid.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Children = { select_all_label }
            });
            card_grid.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 48,
                Children = { checkBox }
            });
            revision_card.Content = card_grid;
            stackLayout.Children.Add(revision_card);

            // Added after the card, so the list fills the space below the "select all" row.
            stackLayout.Children.Add(MakeLayoutView());

            Content = stackLayout;
        }

        /// <summary>
        /// Reads the field rather than `sender` and passes its state through. Clearing the box
        /// calls `SelectAll(false)`.
        /// </summary>
        private void CheckBox_IsCheckedChanged(object sender, TappedEventArgs e)
        {
            ViewModel.SelectAll(checkBox.IsChecked);
        }

        Xamarin.Forms.View MakeLayoutView()
        {
            // No `SelectionChanged` handler is attached. Picking topics is handled through each
            // card's bound `Selected` flag.
            var groupsListView = new SUnevenCollectionView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 8,
                },
                BackgroundColor = Color.WhiteSmoke,
                ItemsSource = ViewModel.Groups,
                SelectionMode = SelectionMode.Single,
                ItemTemplate = MakeRevisionSelectionItemDataTemplate()
            };

            return groupsListView;
        }

        DataTemplate MakeRevisionSelectionItemDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var slistitemViewCard = new SListViewSelectableCard();
                slistitemViewCard.SetBinding(SListViewSelectableCard.TextProperty, new Binding("Name"));
                slistitemViewCard.SetBinding(SListViewSelectableCard.IconPathProperty, new Binding("IconPath"));
                // TwoWay, so toggling a card writes the new value back to the item's `Selected`
                // property.
                slistitemViewCard.SetBinding(SListViewSelectableCard.SelectedProperty, new Binding("Selected", BindingMode.TwoWay));
                return slistitemViewCard;
            });
        }
    }
}
