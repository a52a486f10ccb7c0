/*
 * Shows a connectivity-error screen with a message, an icon and a retry button, and passes the
 * retry tap to ConnectivityErrorViewModel.Retry. The constructor creates the three controls but
 * leaves the grid empty. OrientationChanged clears the grid and places them in three proportional
 * rows for portrait or three columns for landscape, so they appear only after that override has
 * run.
 */
using System;
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class ConnectivityErrorPage : BasePage
    {
        private const string RetryButtonText = "Riprova";
        private const string ErrorLabelText = "Oooops.\nCi sono problemi di connettività.";
        private const string SadIconPath = "ic_sad.png";
        /// <summary>
        /// Controls are kept as fields because OrientationChanged reinserts the same instances on
        /// every rebuild.
        /// </summary>
        readonly SFormButton retryButton;
        readonly Label retryLabel;
        readonly CachedImage retryImage;
        Grid contentGrid;

        private ConnectivityErrorViewModel ViewModel => BindingContext as ConnectivityErrorViewModel;
        public ConnectivityErrorPage()
        {
            // Gives pages pushed on top of this one an empty back-button title.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            BindingContext = new ConnectivityErrorViewModel(Navigation);
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");
            // The grid gets no rows, columns or children here; its layout is set only by
            // OrientationChanged.
            contentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            retryButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = RetryButtonText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            retryButton.Clicked += RetryButton_Clicked;
            retryLabel = new Label
            {
                Text = ErrorLabelText,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#000000")
            };
            retryImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath(SadIconPath),
            };
            Content = contentGrid;
        }

        void RetryButton_Clicked(System.Object sender, EventArgs e)
        {
            // The whole retry action is delegated to the view model assigned in the constructor.
            ViewModel.Retry();
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            // Clearing all three collections first keeps each rebuild from appending rows, columns
            // or children on top of those left by the previous orientation.
            contentGrid.Children.Clear();
            contentGrid.RowDefinitions.Clear();
            contentGrid.ColumnDefinitions.Clear();
            if (newOrientation == EOrientationValue.Portrait)
            {
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Star weights 33, 34 and 33 sum to 100, so on a grid 600 units high the rows get
                // about 198, 204 and 198 units.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33, GridUnitType.Star) });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34, GridUnitType.Star) });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33, GridUnitType.Star) });
                contentGrid.Children.Add(retryLabel, 0, 0);
                contentGrid.Children.Add(retryImage, 0, 1);
                contentGrid.Children.Add(retryButton, 0, 2);
            }
            else
            { 
                // Landscape mirrors the portrait layout: one row, the same 33/34/33 weights across
                // columns, with label left, icon centre and button right.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(34, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                // Grid.Children.Add takes the column before the row, so (1, 0) on the next line is
                // the middle column of the single row.
                contentGrid.Children.Add(retryLabel, 0, 0);
                contentGrid.Children.Add(retryImage, 1, 0);
                contentGrid.Children.Add(retryButton, 2, 0);
            }
        }
    }
}
