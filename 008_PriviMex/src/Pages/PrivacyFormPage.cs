/*
 * Builds the consent slide of a sign-up wizard: a header image, a title and subtitle, three fixed
 * benefit lines, an acceptance checkbox, a forward button and an underlined link that opens the
 * privacy notice in a browser. The forward button starts disabled, and every change of the
 * checkbox enables or disables it, so the step can only be completed while consent is ticked.
 * Completion is handed to the shared WizardDemoViewModel through PrivacyAcceptedCommand, and the
 * page never moves the wizard itself. The orientation passed in only decides whether the header
 * image shows and how much top margin the layout gets.
 */
using System;
using Newtonsoft.Json.Serialization;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.ListItem;
using Xamarin.Forms;
using PriviMex.Services;
using FFImageLoading.Forms;
using PriviMex.Dependencies;

namespace PriviMex.Pages
{
    public class PrivacyFormPage : ContentView
    {

        #region Constants

        const string privacyTitleText = "Dravofen QuizApp in libertà";

        const string privacySubTitleText = "Raggiungi il top della preparazione! Condividendo i tuoi dati con le Autoscuole DRAVOFEN potrai:";

        const string privacyReadText = "Leggi l'informativa sulla privacy";

        const string acceptText = "Accetto di condividere i miei dati e di aver compiuto 16 anni";

        #endregion

        #region Properties

        /// <summary>
        /// This is read from BindingContext on each use rather than stored. It is null when the
        /// context is not a WizardDemoViewModel, and GoAhead would then throw a
        /// NullReferenceException.
        /// </summary>
        WizardDemoViewModel ViewModel => BindingContext as WizardDemoViewModel;

        #endregion

        public PrivacyFormPage(WizardDemoViewModel viewModel, EOrientationValue orientation)
        {
            BindingContext = viewModel;

            // The image is only visible in portrait. In landscape the outer layout also cuts its
            // top margin from 20 to 5.
            var imageriassunto = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath("ic_lock_open_wizard.png"),
                Aspect = Aspect.AspectFit,
                HeightRequest = 96,
                IsVisible = orientation == EOrientationValue.Portrait
            };

            Label label = new Label
            {
                Text = privacyTitleText.ToUpper(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#004E90"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };

            Label labelSub = new Label
            {
                Text = privacySubTitleText,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#004E90"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            SUnderlineLabel labelLinkPrivacy = new SUnderlineLabel
            {
                Text = privacyReadText,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#004E90"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            // Label has no Clicked event, so a tap recognizer makes the underlined text act as a
            // link that runs OnShowPrivacy_Clicked.
            var showMoreTapGestureRecognizer = new TapGestureRecognizer();
            showMoreTapGestureRecognizer.Tapped += OnShowPrivacy_Clicked;

            labelLinkPrivacy.GestureRecognizers.Add(showMoreTapGestureRecognizer);

            var checkboxItem = new SCheckBoxListItem(acceptText);
           
            var submitButton = new SFormButton("#004E90", "#FFFFFF");
            submitButton.Text = "Avanti";
            // The button stays disabled until the acceptance checkbox is ticked; the
            // IsCheckedChanged handler below changes this.
            submitButton.IsEnabled = false;

            submitButton.Clicked += (s,e) =>
            {
                GoAhead();
            };

            // The checkbox state is mirrored into the button. The event's Parameter is cast to
            // bool, where true enables the button and false disables it, so unticking the box
            // after ticking it locks the step again.
            checkboxItem.IsCheckedChanged += (s, e) => { submitButton.IsEnabled = (bool)e.Parameter; };

            var textCheckBox = new Label()
            {
                Text = acceptText,
                TextColor = Color.FromHex("#004E90")
            };

            // The outer stack holds the optional image. The inner stack, centred in the remaining
            // space, holds the text, the three static benefit items, the checkbox, the button and
            // the privacy link in that order.
            var parentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = (orientation == EOrientationValue.Portrait) ? new Thickness(0, 20, 0, 0) : new Thickness(0, 5, 0, 0),
                Padding = new Thickness(10),
                Spacing = 5,
                Children =
                {
                    imageriassunto,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 5,
                        Children =
                        {
                            label,
                            labelSub,
                            new SCheckListItem("Ottenere una preparazione personalizzata"),
                            new SCheckListItem("Entrare nel miglior sistema didattico d'Italia"),
                            new SCheckListItem("Ricevere comunicazioni con finalità di marketing"),
                            checkboxItem,
                            submitButton,
                            labelLinkPrivacy
                        }
                    }
                }
            };

            Content = parentLayout;
        }

        #region Event(s)

        void OnShowPrivacy_Clicked(object sender, EventArgs e)
        {
            // The IInvokeBrowser implementation is resolved through DependencyService on every
            // tap, so each platform decides how the page is opened.
            DependencyService.Get<IInvokeBrowser>().InvokeBrowser("http://www.drivingquiz.example/privacy.html");
        }

        void GoAhead()
        {
            // The command runs with a null parameter. What acceptance records, and whether the
            // wizard advances, is left to the view model.
            ViewModel.PrivacyAcceptedCommand.Execute(null);
        }
        #endregion
    }
}
