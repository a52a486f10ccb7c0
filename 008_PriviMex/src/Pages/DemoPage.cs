/*
 * Shows eight tappable icons in a grid whose shape follows the device orientation. The constructor
 * creates the view model first, then builds the icon list, which needs the view model's
 * DemoCommand, and then creates an empty grid. The grid gets its cells only when
 * OrientationChanged runs MakeIconsGrid. Each rebuild clears the grid and wraps the same image
 * instances in fresh cards: four rows by two columns in portrait, and two rows by four columns
 * otherwise. A tap runs DemoCommand with the icon's EKid value as its parameter.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class DemoPage : BasePage
    {
        #region Properties
        /// <summary>
        /// Null when the binding context is not a DemoViewModel. MakeIconsList dereferences it, so
        /// the context must be set before that call.
        /// </summary>
        private DemoViewModel ViewModel => BindingContext as DemoViewModel;
        #endregion

        #region Constructor
        public DemoPage()
        {
            // An empty title leaves no text on the back button of pages pushed from this one.
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            BindingContext = new DemoViewModel(this.Navigation);

            BackgroundColor = Color.FromHex("#FFFFFF");

            // Title and busy state follow the view model's Title and IsBusy properties by name, so
            // renaming either property quietly breaks the binding.
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");

            // Must come after BindingContext is assigned: each tap recognizer reads
            // ViewModel.DemoCommand, which would throw on a null view model.
            MakeIconsList();

            // INIT UI
            iconsGrid = new Grid
            {
                BackgroundColor = Color.WhiteSmoke,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 10,
                Children = { iconsGrid }
            };

            Content = stackLayout;
            Content.AutomationId = "DemoPageContent";
        }
        #endregion

        #region Orientation Methods
        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);

            // This override is the only caller of MakeIconsGrid, so the page stays empty until it
            // first runs.
            MakeIconsGrid(newOrientation);
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Lays out iconsList in row-major order: icon i lands in column i % max and row i / max.
        /// For the sixth icon (i = 5), portrait gives column 1, row 2, and landscape gives column
        /// 1, row 1.
        /// </summary>
        private void MakeIconsGrid(EOrientationValue newOrientation)
        {
            // Definitions and children from the previous orientation are removed first, so the
            // grid holds only the new layout and the old cards are discarded.
            iconsGrid.RowDefinitions.Clear();
            iconsGrid.ColumnDefinitions.Clear();

            iconsGrid.Children.Clear();

            int max;

            // Any value other than Portrait takes the landscape layout.
            if (newOrientation == EOrientationValue.Portrait)
            {
                // Four equal star rows by two columns give eight cells, one per icon in iconsList.
                iconsGrid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(0.25, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(0.25, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(0.25, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(0.25, GridUnitType.Star)},
                };

                iconsGrid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = new GridLength(0.5, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.5, GridUnitType.Star)},
                };

                // max is both the column count and the wrap point for columnIndex.
                max = 2;
            }
            else
            {
                // Two rows by four equal columns also give eight cells.
                iconsGrid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(0.5, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(0.5, GridUnitType.Star)},
                };

                iconsGrid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = new GridLength(0.25, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.25, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.25, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.25, GridUnitType.Star)},
                };

                max = 4;
            }

            int rowIndex = 0;
            int columnIndex = 0;
            foreach (var icon in iconsList)
            {
                // A new card is created on each rebuild, while the CachedImage inside it is the
                // same instance from iconsList, so its tap handler and source carry over.
                var cardView = new CardView
                {
                    Margin = new Thickness(3, 3),
                    Padding = new Thickness(5, 5),
                    Content = icon
                };

                // The postfix increment places the card at the current column before advancing.
                // When the counter reaches max, it wraps to 0 and the row advances.
                iconsGrid.Children.Add(cardView, columnIndex++, rowIndex);

                if (columnIndex == max)
                {
                    columnIndex = 0;
                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// Builds the icons once, and their order here is the order in which they fill the grid.
        /// Every icon shares DemoCommand and differs only in its EKid parameter, its image and its
        /// AutomationId, which lets UI tests locate each icon.
        /// </summary>
        private void MakeIconsList()
        {
            iconsList = new List<CachedImage>();

            // AB
            iconsList.Add(new CachedImage
            {
                AutomationId = "AbPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_ab.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        // Read at construction time, so this captures the command instance the
                        // view model exposes when the page is built.
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.AB
                    }
                }
            });

            // AM
            iconsList.Add(new CachedImage
            {
                AutomationId = "AmPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_am.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.AM
                    }
                }
            });

            // CQC
            iconsList.Add(new CachedImage
            {
                AutomationId = "CqcPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_cqc.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.CQC
                    }
                }
            });

            // NAU GENOVA
            iconsList.Add(new CachedImage
            {
                AutomationId = "NauPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_nau.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.NAUGENOVA
                    }
                }
            });

            // ADR
            iconsList.Add(new CachedImage
            {
                AutomationId = "AdrPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_adr.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.ADR
                    }
                }
            });

            // Apc
            iconsList.Add(new CachedImage
            {
                AutomationId = "ApcPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_apc.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.APC
                    }
                }
            });

            // Sup
            iconsList.Add(new CachedImage
            {
                AutomationId = "SupPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_sup.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.SUP
                    }
                }
            });

            // Crono
            iconsList.Add(new CachedImage
            {
                AutomationId = "CronoPetalIcon",
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("ic_cro.png"),
                GestureRecognizers = {
                    new TapGestureRecognizer
                    {
                        Command = ViewModel.DemoCommand,
                        CommandParameter = EKid.CRONO
                    }
                }
            });
        }
        #endregion

        #region Private Member Variables
        /// <summary>
        /// Created in the constructor and repopulated by MakeIconsGrid.
        /// </summary>
        private Grid iconsGrid;
        /// <summary>
        /// Built once by MakeIconsList and reused by every grid rebuild.
        /// </summary>
        private List<CachedImage> iconsList;
        #endregion
    }
}
