/*
 * Shows a driving school's logo and contact details, or a notice when no school is linked. The
 * constructor branches on selectedItem. With an item, it creates the view model, a logo card and a
 * table with one tappable row per non-empty contact field, where each tap runs a view model
 * command, and then returns. Without one, it shows two message labels and creates no view model.
 * The title is fixed text for candidates and bound to the view model otherwise. OrientationChanged
 * switches the stack between vertical and horizontal.
 */
using System;
using FFImageLoading.Forms;
using PriviMex.Model.Entities;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class DrivingSchoolPage : BasePage
    {
        #region Properties
        /// <summary>
        /// Null on the no-school path, where no view model is created. The row tap handlers read it
        /// only at the moment of the tap.
        /// </summary>
        private DrivingSchoolViewModel ViewModel => BindingContext as DrivingSchoolViewModel;
        #endregion

        #region Constructor
        public DrivingSchoolPage(Autoscuola selectedItem, bool isCandidate)
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            BackgroundColor = Color.White;

            if (isCandidate)
            {
                // Candidates get the school's Nome, or a fixed fallback text when no school is
                // given, instead of a binding.
                Title = selectedItem != null ? selectedItem.Nome : "I dati della tua autoscuola";
            }
            else
            {
                // Bound by name to the view model's Title. On the no-school path, this page sets
                // no view model.
                this.SetBinding(TitleProperty, "Title");
            }

            if (selectedItem != null)
            {
                BindingContext = new DrivingSchoolViewModel(Navigation, selectedItem, new LocalSettingsService());

                // The image is cached for 30 seconds and starts at a height of 240, the portrait
                // height that OrientationChanged restores.
                drivingSchoolImage = new CachedImage
                {
                    HeightRequest = 240,
                    CacheDuration = TimeSpan.FromSeconds(30),
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var imgContainer = new CardView
                {
                    Margin = new Thickness(3, 2),
                    Padding = new Thickness(10, 10),
                    VerticalOptions = LayoutOptions.Fill,
                    Content = drivingSchoolImage
                };

                // logoUri is read only in the else branch, where TryCreate returned true, so there
                // it is always a parsed absolute URI.
                if (string.IsNullOrEmpty(selectedItem.LogoUrl) || !Uri.TryCreate(selectedItem.LogoUrl, UriKind.Absolute, out var logoUri))
                {
                    drivingSchoolImage.Source = MediaService.ResolveOSImagePath("no_image.png");
                }
                else
                {
                    // A null, empty, relative or malformed LogoUrl falls back to the placeholder.
                    drivingSchoolImage.Source = ImageSource.FromUri(logoUri);
                }

                // Each SViewCell row gets a fixed height of 60.
                var tableView = new TableView
                {
                    BackgroundColor = Color.White,
                    Intent = TableIntent.Menu,
                    RowHeight = 60,
                    VerticalOptions = LayoutOptions.Fill
                };

                var root = new TableRoot();

                var section = new TableSection();

                // Each contact row is added only when its field is non-empty, so the section holds
                // zero to four rows. A missing phone number, for example, leaves no row to tap.
                if (!string.IsNullOrEmpty(selectedItem.EMail))
                {
                    var cellEmail = new SViewCell(MediaService.ResolveOSImagePath("ic_gmail.png"), "Email", selectedItem.EMail);

                    // The handler looks up ViewModel when tapped and executes the command with a
                    // null parameter, so the command receives no data from the cell.
                    cellEmail.Tapped += (s, e) => { ViewModel.OpenEmailCommand.Execute(null); };

                    section.Add(cellEmail);
                }

                if(!string.IsNullOrEmpty(selectedItem.Telefono))
                {                    
                    var cellTelefono = new SViewCell(MediaService.ResolveOSImagePath("ic_phone.png"), "Telefono", selectedItem.Telefono);

                    cellTelefono.Tapped += (s, e) => { ViewModel.OpenCallCommand.Execute(null); };

                    section.Add(cellTelefono);
                }

                if (!string.IsNullOrEmpty(selectedItem.Indirizzo))
                {
                    var cellIndirizzo = new SViewCell(MediaService.ResolveOSImagePath("ic_google_maps.png"), "Indirizzo", selectedItem.Indirizzo);

                    cellIndirizzo.Tapped += (s, e) => { ViewModel.OpenMapsCommand.Execute(null); };

                    section.Add(cellIndirizzo);
                }

                if (!string.IsNullOrEmpty(selectedItem.Sito))
                {
                    var cellSitoInternet = new SViewCell(MediaService.ResolveOSImagePath("ic_web.png"), "Sito internet", selectedItem.Sito);

                    cellSitoInternet.Tapped += (s, e) => { ViewModel.OpenSiteCommand.Execute(null); };

                    section.Add(cellSitoInternet);
                }

                tableView.Root = root;
                root.Add(section);

                var secContainer = new CardView
                {
                    Margin = new Thickness(3, 2),
                    Padding = new Thickness(10, 10),
                    Content = tableView,
                    VerticalOptions = LayoutOptions.Fill
                };

                // Kept as a field so OrientationChanged can flip its direction. In portrait it
                // holds the logo card above the contact card.
                layoutContent = new StackLayout
                {
                    BackgroundColor = Color.WhiteSmoke,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = { imgContainer, secContainer }
                };

                // The RelativeLayout sizes the stack to the parent's width and height.
                this.Content = new RelativeLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        {
                            layoutContent,
                            Constraint.RelativeToParent(parent => { return parent.X; }),
                            Constraint.RelativeToParent(parent => { return parent.Y; }),
                            Constraint.RelativeToParent(parent => { return parent.Width; }),
                            Constraint.RelativeToParent(parent => { return parent.Height; })
                        },
                    }
                };

                // Returning here keeps the no-school message below from replacing the content just
                // built.
                return;
            }

            // Reached only when selectedItem is null. The message labels carry AutomationIds for
            // UI tests, and drivingSchoolImage stays null.
            layoutContent = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 10, 10, 10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "NoSchoolContent",
                Children = {
                    new Label {
                            Text = "Il tuo account non è collegato a nessuna autoscuola",
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            TextColor = Color.FromHex("#000000"),
                            AutomationId = "NoSchoolLabel"
                        },
                    new Label {
                        Text = "Non preoccuparti se vedi questo messaggio, tu non devi fare niente: il collegamento fra il tuo account e quello dell'autoscuola deve essere stabilito dalla tua autoscuola, tramite il programma gestionale in sua dotazione. Così, avrai accesso anche alle videolezioni, all'agenda guide e ai quiz dell'autoscuola.",
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        TextColor = Color.FromHex("#000000"),
                        AutomationId = "NoSchoolLabelContinue"
                    },
                }
            };

            Content = layoutContent;
        }
        #endregion

        #region Orientation Methods
        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            // In landscape, the logo card and the contact card sit side by side instead of
            // stacked.
            if (this.layoutContent != null)
                this.layoutContent.Orientation = newOrientation == EOrientationValue.Portrait ? StackOrientation.Vertical : StackOrientation.Horizontal;

            // drivingSchoolImage exists only when a school was given, so the no-school page skips
            // the image sizing.
            if (this.drivingSchoolImage != null)
            {
                // Portrait requests a height of 240, while landscape requests a width of 200 so
                // the image fits beside the table.
                if (newOrientation == EOrientationValue.Portrait)
                    this.drivingSchoolImage.HeightRequest = 240;
                else
                    this.drivingSchoolImage.WidthRequest = 200;
            }
        }
        #endregion

        #region Private Member Variables
        /// <summary>
        /// Set on both constructor paths and re-oriented by OrientationChanged.
        /// </summary>
        private StackLayout layoutContent;
        /// <summary>
        /// Null when the page was built without a school.
        /// </summary>
        private CachedImage drivingSchoolImage;
        #endregion
    }
}
