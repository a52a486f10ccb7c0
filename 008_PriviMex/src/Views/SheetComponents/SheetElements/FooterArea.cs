/*
 * Builds the bottom navigation bar as one row of five icon images in equal columns. The
 * construction flags choose each icon and its opacity. The images are public fields, so the
 * hosting page can attach handlers to them. ShowExitButton can switch the exit icon after
 * construction.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents.SheetElements
{
    public class FooterArea : Grid
    {
        /// <summary>
        /// These are plain file names. Each one goes through MediaService.ResolveOSImagePath before
        /// it is used as an image source.
        /// </summary>
        private const string CheckIconPath = "ic_check.png";
        private const string ManualDisabledIconPath = "ic_book_d.png";
        private const string ManualIconPath = "ic_book.png";
        private const string SwitchLanguageIconPath = "ic_earth_144.png";
        private const string SwitchLanguageDisabledIconPath = "ic_earth_144_d.png";
        private const string PreviousIconPath = "ic_chevron_left.png";
        private const string NextIconPath = "ic_chevron_right.png";
        private const string CloseIconPath = "ic_close.png";

        public CachedImage ExitButton;
        public CachedImage ManualButton;
        public CachedImage SwitchLanguageButton;
        public CachedImage PreviousButton;
        public CachedImage NextButton;

        public FooterArea(bool isFacSimile, bool isBilingue, bool footerExitButton)
        {
            this.HorizontalOptions = LayoutOptions.Fill;
            this.VerticalOptions = LayoutOptions.Fill;
            this.BackgroundColor = Color.FromHex("#004E90");
            // Thickness(10, 10) sets 10 on the left and right and 10 on the top and bottom.
            this.Padding = new Thickness(10, 10);
            this.ColumnSpacing = 2;

            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Five columns of 0.2 stars each sum to 1, so every icon gets a fifth of the width.
            // That width is measured after the padding and the four 2-unit gaps between columns.
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });


            // When footerExitButton is true this slot shows the close icon; otherwise it shows a
            // check icon.
            this.ExitButton = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath(footerExitButton ? CloseIconPath : CheckIconPath),
                Aspect = Aspect.AspectFit
            };
            // In fac-simile mode the manual icon switches to its disabled image and drops to 0.2
            // opacity. The language icon below does the same when the sheet is not bilingual.
            this.ManualButton = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath(isFacSimile ? ManualDisabledIconPath : ManualIconPath),
                Opacity = isFacSimile? 0.2f : 1f,
                Aspect = Aspect.AspectFit
            };
            this.SwitchLanguageButton = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath(isBilingue ? SwitchLanguageIconPath: SwitchLanguageDisabledIconPath),
                Opacity = isBilingue ? 1f : 0.2f,
                Aspect = Aspect.AspectFit
            };
            this.PreviousButton = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath(PreviousIconPath),
                Aspect = Aspect.AspectFit
            };
            this.NextButton = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath(NextIconPath),
                Aspect = Aspect.AspectFit
            };

            // The icons run left to right as previous, next, language switch, manual, exit.
            this.Children.Add(this.PreviousButton, 0, 0);
            this.Children.Add(this.NextButton, 1, 0);
            this.Children.Add(this.SwitchLanguageButton, 2, 0);
            this.Children.Add(this.ManualButton, 3, 0);
            this.Children.Add(this.ExitButton, 4, 0);
        }

        /// <summary>
        /// Sets the close icon whatever footerExitButton was given to the constructor. If the close
        /// icon is already showing, the call changes nothing visible.
        /// </summary>
        public void ShowExitButton()
        {
            this.ExitButton.Source = MediaService.ResolveOSImagePath(CloseIconPath);
        }
    }
}
