/*
 * Shows the registration codes carried by a first-login result as a single-select list. Picking a
 * code stores it on the view model and runs its initialize command. The selection is then cleared,
 * so the same code can be picked again. The view model's items are reloaded each time the page
 * appears.
 */
using System;
using PriviMex.Model.Entities;
using PriviMex.Services;
using PriviMex.Services.MobileMgr;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class CodeChoicePage : BasePage
    {
        /// <summary>
        /// Null whenever BindingContext is not a CodeChoiceViewModel; the constructor assigns one
        /// before any other member reads it.
        /// </summary>
        private CodeChoiceViewModel ViewModel => BindingContext as CodeChoiceViewModel;

        public CodeChoicePage(FirstLoginMessageResult loginResult)
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // Must come before the list is built below, because MakeRegistrationCodesListView
            // reads ViewModel.RegistrationCodes as its ItemsSource.
            BindingContext = new CodeChoiceViewModel(Navigation, loginResult.Codes);
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));
            this.SetBinding(TitleProperty, nameof(ViewModel.Title));

            var contentStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    MakeRegistrationCodesListView()
                }
            };

            Content = contentStack;
        }

        private SUnevenCollectionView MakeRegistrationCodesListView()
        {
            var registrationCodesListView = new SUnevenCollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 8
                },
                BackgroundColor = Color.WhiteSmoke,
                ItemsSource = ViewModel.RegistrationCodes,
                ItemTemplate = MakeRegistrationCodeDataTemplate(),
                SelectionMode = SelectionMode.Single,
                AutomationId = "CodeChoiceListView"
            };

            registrationCodesListView.SelectionChanged += (sender, args) =>
            {
                // Setting SelectedItem to null at the end of this handler raises SelectionChanged
                // again with an empty selection, and this guard turns that second call into a
                // no-op.
                if (args.CurrentSelection == null || args.CurrentSelection.Count == 0)
                {
                    return;
                }

                ViewModel.SelectedRegistrationCode = (Codice)args.CurrentSelection[0];
                ViewModel.InitializeCodeCommand.Execute(null);

                // Clearing the selection lets a tap on the code just chosen raise a new selection
                // instead of being ignored.
                registrationCodesListView.SelectedItem = null;
            };

            return registrationCodesListView;
        }

        private DataTemplate MakeRegistrationCodeDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new SListViewCard();
                // These paths resolve against each item of RegistrationCodes, so the names must
                // match that item type's properties.
                cell.SetBinding(SListViewCard.TextProperty, "NomeCd");
                cell.SetBinding(SListViewCard.MessageProperty, "StringaCodice");
                cell.SetBinding(SListViewCard.IconPathProperty, "Icon");

                return cell;
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.LoadItemsCommand.Execute(null);
        }
    }
}
