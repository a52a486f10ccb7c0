/*
 * Builds, entirely in code, a page for managing access codes: a card showing the active code, a
 * masked entry with a barcode icon for registering a new code, and, when the candidate has other
 * codes, a tappable list of them. All text and images come from CodeSettingsViewModel through
 * bindings. User actions are not handled here but are routed to its commands:
 * RegisterNewCodeCommand, OpenScanPageCommand and StartOtherCodeCommand. Whether the other-codes
 * list appears is decided once, in the constructor, from App.Candidate. On an orientation change
 * the outer stack switches between vertical and horizontal.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using PriviMex.Model.Entities;
using PriviMex.Services;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.Behaviors;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class CodeSettingsPage : BasePage
    {
        private const string ActiveCodeSectionTitle = "Codice in uso";

        private const string OtherCodesSectionTitle = "Altri codici attivi. Premi per fare i quiz";

        private const string NewCodeSectionTitle = "Registra un nuovo codice";

        private const string NewCodeRegistrationCellPlaceholder = "XXXXX-XXXX-XXXX";

        private const string NoCodesCellText = "Non hai altri codici registrati";

        private const string ScanNewCodeText = "Scansiona codice a barre";

        /// <summary>
        /// Outer stack kept as a field so OrientationChanged can change its orientation after
        /// construction.
        /// </summary>
        StackLayout layout;

        /// <summary>
        /// Cast of BindingContext; it yields null if BindingContext is not a CodeSettingsViewModel,
        /// so it is only usable after the constructor assigns one.
        /// </summary>
        CodeSettingsViewModel ViewModel => BindingContext as CodeSettingsViewModel;
        public CodeSettingsPage()
		{
            // The view model must be assigned first: the tap recognizer below reads
            // ViewModel.OpenScanPageCommand during construction, and without a
            // CodeSettingsViewModel in BindingContext ViewModel would be null there.
            BindingContext = new CodeSettingsViewModel(Navigation);
            BackgroundColor = Color.WhiteSmoke;
            // String paths bind the page title and busy indicator to view-model properties of
            // those names.
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");
            ToolbarItems.Add(new BackToolbarItem(Navigation));

            Label cellHeadLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#000000")
            };
            Label cellBodyLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                TextColor = Color.FromHex("#000000")
            };
            Image imageCode = new Image
            {
                Aspect = Aspect.AspectFit
            };
            // nameof on the view-model members supplies the binding paths; the labels and image
            // inherit the page BindingContext, so they follow the active code.
            cellHeadLabel.SetBinding(Label.TextProperty, nameof(ViewModel.ActiveCodeName));
            cellBodyLabel.SetBinding(Label.TextProperty, nameof(ViewModel.ActiveCodeText));
            imageCode.SetBinding(Image.SourceProperty, nameof(ViewModel.ActiveCodeImage));

            var registrationCodeEntry = new Entry
            {
                BackgroundColor = Color.WhiteSmoke,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = NewCodeRegistrationCellPlaceholder,
            };
            // The placeholder string doubles as the mask given to MaskedBehavior, so the hint and
            // the enforced input pattern are the same text.
            registrationCodeEntry.Behaviors.Add(new MaskedBehavior() { Mask = NewCodeRegistrationCellPlaceholder });
            // Entry text binds two-way by default, so NewCode already holds what the user typed
            // when the command runs on Completed.
            registrationCodeEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.NewCode));
            // Pressing the keyboard's return key submits the code; ViewModel is read when the
            // event fires, not when the handler is attached.
            registrationCodeEntry.Completed += (s, e) => { ViewModel.RegisterNewCodeCommand.Execute(null); };

            var scanCodeButton = new CachedImage
            {
                HeightRequest = 36,
                Margin = new Thickness(0, 0, 0, 8),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Source = MediaService.ResolveOSImagePath("ic_barcode_scanner.png"),
                Aspect = Aspect.AspectFit
            };
            // The image acts as a button through a tap recognizer whose Command is captured now,
            // so a later change of BindingContext would leave it on the earlier view model's
            // command.
            scanCodeButton.GestureRecognizers.Add(
                new TapGestureRecognizer()
                {
                    Command = ViewModel.OpenScanPageCommand
                });


            // Active-code card: a 48-wide image column beside a column holding the name, a
            // separator line from Graphics.MakeLine and the code text.
            var activeCodeSection = new StackLayout
            {
                BackgroundColor = Color.WhiteSmoke,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                        new Label
                        {
                            BackgroundColor = Color.Transparent,
                            Text = ActiveCodeSectionTitle,
                            Margin = new Thickness(4, 0, 0, 0),
                            FontAttributes = FontAttributes.Bold,
                            TextColor = Color.FromHex("#000000")
                        },
                        new CardView
                        {
                            Margin = new Thickness(5, 5),
                            Padding = new Thickness(10, 10),
                            VerticalOptions = LayoutOptions.Start,
                            Content = new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Spacing = 5,
                                Children = {
                                    new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center,
                                        WidthRequest = 48,
                                        Children = { imageCode }
                                    },
                                    new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Orientation = StackOrientation.Vertical,
                                        Spacing = 5,
                                        Children = { cellHeadLabel, Graphics.MakeLine(), cellBodyLabel }
                                    }
                                }
                            },
                        }
                    }
            };

            // Registration card: the entry fills the row and the scanner icon sits at its end.
            var registerNewCodeSection = new StackLayout
            {
                BackgroundColor = Color.WhiteSmoke,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new Label
                    {
                        Text = NewCodeSectionTitle,
                        Margin = new Thickness(4,0,0,0),
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.FromHex("#000000")
                    },
                    new CardView
                    {
                        Margin = new Thickness(5, 5),
                        Padding = new Thickness(10, 10),
                        VerticalOptions = LayoutOptions.Start,
                        Content = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Orientation = StackOrientation.Horizontal,
                            Children = { registrationCodeEntry, scanCodeButton }
                        }
                    }
                }
            };
            // The two fixed sections share one inner vertical stack, so switching the outer
            // orientation only moves the optional other-codes section beside them, while the
            // active and new-code sections stay stacked.
            layout = new StackLayout
            {             
                Padding = new Thickness(3, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = { activeCodeSection, registerNewCodeSection }
                    },
                }
            };

            // Checked only here; codes added or removed later do not add or remove this section on
            // this page instance.
            if (App.Candidate.HasOtherCodes())
            {
                var altriCodici = new StackLayout
                {
                    BackgroundColor = Color.WhiteSmoke,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                altriCodici.Children.Add(new Label
                {
                    Text = OtherCodesSectionTitle,
                    Margin = new Thickness(4, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#000000")
                });
                altriCodici.Children.Add(CodesListView());
                layout.Children.Add(altriCodici);
            }
            Content = layout;
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            layout.Orientation = (newOrientation == EOrientationValue.Portrait) ? StackOrientation.Vertical : StackOrientation.Horizontal;
        }

        /// <summary>
        /// Builds the list of other codes, sorted ascending by IdListato, with one card per item
        /// from CodeListDataTemplate.
        /// </summary>
        SUnevenCollectionView CodesListView()
        {
            var result = new SUnevenCollectionView
            {
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 8,
                },
                SelectionMode = SelectionMode.Single,
                BackgroundColor = Color.WhiteSmoke,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = App.Candidate.AltriCodici.OrderBy(codice => codice.IdListato),
                ItemTemplate = CodeListDataTemplate()
            };
            // Selection serves as a tap: the chosen code is passed to StartOtherCodeCommand and
            // the selection is then cleared.
            result.SelectionChanged += (sender, args) =>
            {
                // Clearing SelectedItem below raises SelectionChanged again with an empty
                // selection; this return keeps that second call from running the command.
                if (args.CurrentSelection == null || args.CurrentSelection.Count == 0) return;
                // Single selection mode gives at most one item, cast to Codice because ItemsSource
                // holds the candidate's Codice entries.
                ViewModel.StartOtherCodeCommand.Execute((Codice)args.CurrentSelection[0]);
                // Resetting lets the same code be tapped again, since selecting an item that is
                // already selected raises no change.
                result.SelectedItem = null;
            };
            return result;

        }

        DataTemplate CodeListDataTemplate()
        {
            // The delegate runs for each realized item, creating a fresh card whose properties
            // bind to that item's NomeCd, StringaCodice and Icon.
            return new DataTemplate(delegate
            {
                var slistviewcard = new SListViewCard();
                slistviewcard.SetBinding(SListViewCard.TextProperty, nameof(Codice.NomeCd));
                slistviewcard.SetBinding(SListViewCard.MessageProperty, nameof(Codice.StringaCodice));
                slistviewcard.SetBinding(SListViewCard.IconPathProperty, nameof(Codice.Icon));
                return slistviewcard;
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
