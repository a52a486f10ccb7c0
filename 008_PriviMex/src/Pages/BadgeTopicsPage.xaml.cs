/*
 * Lays out the topic belt badges the same way BadgeFacSimilePage lays out its medals: an
 * explanatory card, then a grid that is rebuilt on each size change. The grid has 2 columns in
 * portrait and 3 in landscape. BadgeTopicsViewModel supplies the badges and the share command;
 * BadgePage loads the badges before this page is constructed.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PriviMex.Model.Entities.Badge;
using PriviMex.Views;
using PriviMex.ViewModels;

namespace PriviMex.Pages
{
    public class BadgeTopicsPage : BasePage
    {
        private BadgeTopicsViewModel ViewModel => BindingContext as BadgeTopicsViewModel;
        private const int ColumnCountPortrait = 2;
        private const int ColumnCountLandscape = 3;
        private Grid container;

        public BadgeTopicsPage(BadgeTopicsViewModel viewModel)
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
                Text = "Per conquistare le cinture completa la preparazione svolgendo i quiz per argomento!",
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
            // The grid is rebuilt on the main thread after BasePage reports the new orientation.
            Device.BeginInvokeOnMainThread(() => CreateGrid());
        }

        private void CreateGrid()
        {
            var container_columns = currentOrientationValue == EOrientationValue.Landscape ? ColumnCountLandscape : ColumnCountPortrait;
            // One more row than needed: for 7 badges in landscape, ceil(7 / 3.0) = 3, plus 1,
            // gives 4 rows, of which 3 are filled.
            var row_counts = (int)Math.Ceiling((double)ViewModel.Badges.Count / container_columns) + 1;
            // Clearing rows, columns and views first makes each call start from an empty grid.
            container.RowDefinitions.Clear();
            container.ColumnDefinitions.Clear();
            container.Children.Clear();

            for (int i = 0; i < row_counts; i++)
            {
                container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int i = 0; i < container_columns; i++)
            {
                // The 0.33 or 0.50 star weights are equal across columns, so each column gets the
                // same share.
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(currentOrientationValue == EOrientationValue.Landscape ? 0.33 : 0.50, GridUnitType.Star) });
            }
            var current_row = 0; var current_col = 0;
            foreach (var badge in ViewModel.Badges)
            {
                // Each badge is initialised before it is tested with CanBeShared and before it is
                // drawn.
                badge.Init();
                var badgeView = new BadgeView(badge);
                if (badge.CanBeShared())
                {
                    // The tapped BadgeView is the command parameter, so the share command receives
                    // the view rather than the badge entity.
                    badgeView.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewModel.ShareBadgeCommand, CommandParameter = badgeView });
                }
                container.Children.Add(badgeView, current_col, current_row);
                // Pre-increment moves to the next column; reaching container_columns wraps to
                // column 0 of the next row.
                if ((++current_col) == container_columns)
                {
                    current_col = 0;
                    current_row++;
                }
            }
        }
    }
}
