/*
 * Builds a page that shows a group's sheets as a grid of tappable cells, or a centered message
 * when the group has none. The message wording depends on whether the app is in demo mode. LoadUI
 * rebuilds the whole Content on every appearance and on every orientation change. A tap runs the
 * view model's StartSheetCommand with that cell's sheet. The view model's IsOpeningSheet flag lets
 * only one tap through until LoadUI clears it again.
 */
using System;
using FFImageLoading.Forms;
using PriviMex.Model.Entities;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class SheetListPage : BasePage
    {
        /// <summary>
        /// Kept as a double so the row count in MakeSheetButtons divides without integer
        /// truncation.
        /// </summary>
        private double _numberOfColumns;
        private const string NoSheetsMessage =
            "Non ci sono schede in questa sezione. Chiedi alla tua autoscuola per avere schede personalizzate";

        private const string NoSheetsDemoMessage =
            "Non ci sono schede in questa sezione. Trova un'autoscuola DRAVOFEN e riceverai un codice Quiz App";

        public bool IsOpeningSheet => ViewModel.IsOpeningSheet;
        /// <summary>
        /// The as-cast yields null when the BindingContext is not a SheetListViewModel, so the page
        /// needs that view model before any member below uses ViewModel.
        /// </summary>
        private SheetListViewModel ViewModel
        {
            get => BindingContext as SheetListViewModel;
            set => BindingContext = value;
        }
        private Gruppo _group;
        public SheetListPage(Gruppo group, SheetListViewModel viewModel)
        {
            // Pages pushed on top of this one show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            BindingContext = viewModel;

            BackgroundColor = Color.White;

            // Title and IsBusy follow the view model properties of the same names.
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");

            // Phones get 5 columns and every other idiom gets 6.
            if (Device.Idiom == TargetIdiom.Phone)
                _numberOfColumns = 5;
            else
                _numberOfColumns = 6;

            _group = group;
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            
            // Stored before LoadUI so that CreateLayout hands the new orientation to each rebuilt
            // cell.
            currentOrientationValue = newOrientation;

            LoadUI();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadUI();
        }

        private void LoadUI()
        {
            if (_group.ContainsSheets())
                MakeSheetButtons();
            else
                MakeNoSheetsMessage();

            // Cleared after each rebuild, so taps start sheets again when the page reappears after
            // a sheet was opened.
            ViewModel.IsOpeningSheet = false;
        }

        private void MakeNoSheetsMessage()
        {
            StackLayout mainLayout = new StackLayout
            {
                Padding = new Thickness(10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Label
                    {
                        Text = ViewModel.AppInDemo() ? NoSheetsDemoMessage: NoSheetsMessage,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = Color.FromHex("#000000")
                    }
                }
            };
            Content = mainLayout;
        }

        private void MakeSheetButtons()
        {
            StackLayout mainLayout = new StackLayout
            {
                Margin = new Thickness(15, 15, 15, 0),
                Padding = new Thickness(3)
            };

            Grid grid = new Grid
            {
                RowSpacing = 6,
                ColumnSpacing = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // With 12 sheets on a phone, 12 / 5.0 = 2.4 rounds up to 3 auto-height rows, while 10
            // sheets give exactly 2.
            for (int i = 0; i < Math.Ceiling(_group.Schede.Length / _numberOfColumns); i++) //aggiungo righe
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Each column gets 1/n of a star, so all columns share the width equally: 0.2 each
            // with 5 columns.
            for (int i = 0; i < _numberOfColumns; i++) //aggiungo colonne
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0 / _numberOfColumns, GridUnitType.Star) });

            // row and column place the next cell. elementi is the running index handed to each
            // cell.
            int row = 0; int column = 0; int elementi = 0; //questo forset riempie la griglia
            foreach (SheetItem sheetItem in _group.Schede)
            {
                // The post-increment hands 0 to the first cell, 1 to the second, and so on.
                var sheetLayout = CreateLayout(sheetItem, elementi++);
                var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The handler captures this iteration's sheetItem, so each cell starts its own
                // sheet.
                tapGestureRecognizer.Tapped += (sender, e) =>
                {
                    // The flag is set before the command runs, so further taps are ignored until
                    // LoadUI resets it.
                    if (!ViewModel.IsOpeningSheet)
                    {
                        ViewModel.IsOpeningSheet = true;
                        ViewModel.StartSheetCommand.Execute(sheetItem);
                    }
                };
                sheetLayout.GestureRecognizers.Add(tapGestureRecognizer);
                // Grid.Children.Add takes the column before the row.
                grid.Children.Add(sheetLayout, column, row);

                column++;
                // With 5 columns, the sixth sheet wraps to column 0 of row 1.
                if (column == _numberOfColumns)
                {
                    column = 0;
                    row++;
                }
            }
            mainLayout.Children.Add(grid);
            // The ScrollView lets rows beyond the screen scroll, with the scroll bar hidden.
            Content = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never, Content = mainLayout };
        }

        private SheetItemGrid CreateLayout(SheetItem sheetItem, int itemNumber)
        {
            // Read again for every cell from the candidate's active code.
            bool sheetRepetitionEnabled = (App.Candidate.CodiceAttivo).SheetRepetitionEnabled();
            return new SheetItemGrid { CurrentOrientationValue = currentOrientationValue, NumberOfColoums = _numberOfColumns }
                                            .CreateSheetItemGrid(sheetItem, sheetRepetitionEnabled, itemNumber, ViewModel.AppInDemo());
        }
    }
}
