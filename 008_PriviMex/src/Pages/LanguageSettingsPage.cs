/*
 * Shows a vertical list of languages from the view model as cards with a name, a translation and
 * an image, and passes a tapped language to the view model. The list is built once in the
 * constructor. Each time the page appears, LoadItemsCommand reloads the items. A selection is
 * copied into SelectedItem before HandleItemSelection runs.
 */
using PriviMex;
using PriviMex.Logger;
using PriviMex.Model.Entities;
using PriviMex.Pages;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class LanguageSettingsPage : BasePage
    {
        LanguageSettingsViewModel ViewModel => BindingContext as LanguageSettingsViewModel;
        public LanguageSettingsPage()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            BindingContext = new LanguageSettingsViewModel(Navigation);
            this.SetBinding(TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));

            var contentStackLayout = new StackLayout
            {
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                AutomationId = "LanguageSettingsPageContent",
            };

            contentStackLayout.Children.Add(MakeLanguageListView());
            Content = contentStackLayout;
        }
        Xamarin.Forms.View MakeLanguageListView()
        {
            // Also sets the page background to match the list, as a side effect of building it.
            BackgroundColor = Color.WhiteSmoke;
            var languageListView = new SUnevenCollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 8 },
                BackgroundColor = Color.WhiteSmoke,
                ItemsSource = ViewModel.Languages,
                SelectionMode = SelectionMode.Single,
                ItemTemplate = MakeLanguageItemDataTemplate()
            };
            languageListView.SelectionChanged += (object sender, SelectionChangedEventArgs args) =>
            {
                // Clearing SelectedItem below raises SelectionChanged again with an empty
                // selection; this guard ends that second call, and the clearing lets the same
                // language be tapped twice in a row.
                if (args.CurrentSelection == null || args.CurrentSelection.Count == 0) return;
                // SelectedItem must be set first, because the command is run with no parameter and
                // reads the choice from the view model.
                ViewModel.SelectedItem = (Lingua)args.CurrentSelection[0];
                ViewModel.HandleItemSelection.Execute(null);
                languageListView.SelectedItem = null;
            };
            return languageListView;
        }

        DataTemplate MakeLanguageItemDataTemplate()
        {
            // Each card binds to Lingua properties, so the item source must hold Lingua objects,
            // as the cast in the selection handler also requires.
            return new DataTemplate(() =>
            {
                var card = new SListViewCard();
                card.SetBinding(SListViewCard.TextProperty, nameof(Lingua.Nome));
                card.SetBinding(SListViewCard.MessageProperty, nameof(Lingua.Traduzione));
                card.SetBinding(SListViewCard.IconPathProperty, nameof(Lingua.Immagine));
                return card;
            });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Refresh();
        }

        /// <summary>
        /// Public so other code can force a reload; the command is executed with no parameter.
        /// </summary>
        public void Refresh()
        {
            ViewModel.LoadItemsCommand.Execute(null);
        }
    }
}
