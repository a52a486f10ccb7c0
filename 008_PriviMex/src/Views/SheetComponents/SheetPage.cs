using System.ComponentModel;
using PriviMex.Pages;
using PriviMex.ViewModels;
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents
{
    /// <summary>
    /// The page a sheet is taken on: it holds the sheet area a builder made, shows the timer in
    /// its toolbar, asks before leaving an unfinished sheet and turns the footer's check into a
    /// close button once the sheet is corrected.
    /// </summary>
    public class SheetPage : BasePage
    {
        private SheetContainer _sheetArea;

        private SheetViewModel ViewModel => BindingContext as SheetViewModel;

        public SheetPage()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");
        }

        public void SetBindingContext(SheetViewModel viewModel)
        {
            BindingContext = viewModel;
        }

        public void SetSheetArea(View sheetArea)
        {
            _sheetArea = sheetArea as SheetContainer;
            Content = sheetArea;

            if (ViewModel.IsTimerVisible)
            {
                var timerItem = new ToolbarItem { Order = ToolbarItemOrder.Primary };
                timerItem.SetBinding(MenuItem.TextProperty, "TimerText");
                ToolbarItems.Add(timerItem);
            }

            if (ViewModel.IsCorrected)
            {
                _sheetArea?.ShowExitButton();
            }
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        public void SetNavigationContext(INavigation navigation)
        {
            ViewModel.Navigation = navigation;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_sheetArea == null)
            {
                return;
            }

            if (e.PropertyName == nameof(SheetViewModel.IsCorrected) && ViewModel.IsCorrected)
            {
                _sheetArea.ShowExitButton();
            }
            else if (e.PropertyName == nameof(SheetViewModel.SheetItemsList))
            {
                var position = ViewModel.QuestionFocused;
                _sheetArea.Refresh();
                ViewModel.QuestionFocused = position;
            }
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            _sheetArea?.OnOrientationChanged(newOrientation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ViewModel?.OnDisappearing();
            base.OnDisappearing();
        }

        /// <summary>
        /// Back goes through the view model, which asks before an unfinished sheet is left.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel?.LeaveCommand.Execute(null);
            return true;
        }
    }
}
