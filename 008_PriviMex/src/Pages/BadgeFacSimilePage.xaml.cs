/*
 * Shows a fixed explanatory card above a grid of fac-simile badges, all inside a vertical scroll
 * view. BasePage calls OrientationChanged on each size change, and every call rebuilds the grid on
 * the main thread. The grid has 2 columns in portrait and 3 in landscape. ViewModel.Badges must
 * already be filled when the grid is built; BadgePage loads it before it creates this page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PriviMex.Model.Entities.Badge;
using PriviMex.Views;
using PriviMex.ViewModels;

namespace PriviMex.Pages
{
    public class BadgeFacSimilePage : BasePage
    {
        private BadgeFacSimileViewModel ViewModel => BindingContext as BadgeFacSimileViewModel;
        private const int ColumnCountPortrait = 2;
        private const int ColumnCountLandscape = 3;
        private Grid container;

        public BadgeFacSimilePage(BadgeFacSimileViewModel viewModel)
        {
            BackgroundColor = Color.FromHex("#EAEAEA");
            BindingContext = viewModel;
            this.SetBinding(TitleProperty, "Title");

            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5),
                Spacing = 5
            };

            container = new Grid
            {
                RowSpacing = 2,
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Puoi conquistare una medaglia se vieni promosso in cinque schede fac-simile consecutive!",
                TextColor = Color.FromHex("#000000"),
            };
            var cardView = new CardView()
            {
                Content = label
            };
            content.Children.Add(cardView);
            content.Children.Add(container);

            Content = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                Content = content
            };
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            currentOrientationValue = newOrientation;
            // The rebuild is queued on the main thread instead of changing the grid inside the
            // size-allocation call.
            Device.BeginInvokeOnMainThread(() => CreateGrid());
        }

        private void CreateGrid()
        {
            // Row count example: 5 badges in portrait give ceil(5 / 2.0) = 3, plus 1, so 4 auto
            // rows; the last row stays empty.
            var container_columns = currentOrientationValue == EOrientationValue.Landscape ? ColumnCountLandscape : ColumnCountPortrait;
            var row_counts = (int)Math.Ceiling((double)ViewModel.Badges.Count / container_columns) + 1;
            // Definitions and children are cleared first, so repeated orientation changes replace
            // the old layout instead of stacking on it.
            container.RowDefinitions.Clear();
            container.ColumnDefinitions.Clear();
            container.Children.Clear();

            for (int i = 0; i < row_counts; i++)
            {
                container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int i = 0; i < container_columns; i++)
            {
                // Every column gets the same star weight, so the columns share the width equally
                // (halves or thirds).
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(currentOrientationValue == EOrientationValue.Landscape ? 0.33 : 0.50, GridUnitType.Star) });
            }
            var current_row = 0; var current_col = 0;
            foreach (var badge in ViewModel.Badges)
            {
                // Init runs again on every rebuild, once per badge, before its view is created.
                badge.Init();
                var badgeView = new BadgeView(badge);
                // Only badges that can be shared get a tap handler, which passes the badge view
                // itself to ShareBadgeCommand.
                if (badge.CanBeShared())
                {
                    badgeView.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewModel.ShareBadgeCommand, CommandParameter = badgeView });
                }
                container.Children.Add(badgeView, current_col, current_row);
                // Cells fill row by row: after the last column the index returns to 0 and the row
                // advances; with 2 columns the third badge goes to row 1, column 0.
                if ((++current_col) == container_columns)
                {
                    current_col = 0;
                    current_row++;
                }
            }
        }
    }
}
