using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.Ui;
using PriviMex.ViewModels;
using PriviMex.Views.Images;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class AppInfoPage : BasePage
    {
        /// <summary>
        /// Scale is a render transform, so each scaled image keeps its unscaled layout space; for
        /// example, the logo reserves its 160 height request but is drawn at about 107.
        /// </summary>
        private const double _scalingValue = 0.67;

		public AppInfoPage()
		{
            // An empty back title means a page pushed on top of this one shows no back text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
			BindingContext = new AppInfoViewModel(this.Navigation);
			BackgroundColor = Color.White;

			this.SetBinding(TitleProperty, "Title");
			this.SetBinding(IsBusyProperty, "IsBusy");

            var flower = new FlowerImage() { Scale = _scalingValue };

            var logo = new CachedImage
            {
                Scale = _scalingValue,
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("logo_quiz_app_no_text.png"),
                HeightRequest = 160
            };

			var quizAppVersionLabel = new Label
			{
			    HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
			};

			// This is the only bound label; its text is whatever VersionText holds.
			quizAppVersionLabel.SetBinding(Label.TextProperty, "VersionText");

			var veltarioLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Sviluppata da Example Software SRL",
                TextColor = Color.FromHex ("#000000")
			};

			var sitoLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "www.quizapp.example",
                TextColor = Color.FromHex("#000000")
            };

			var copyrightLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Copyright 2019 Example Software SRL. All rights reserved.",
                TextColor = Color.FromHex("#000000")
            };

			// Scrolling lets the stack fit on short screens, and the scroll bar is never shown.
			var contentLayout = new ScrollView()
			{	
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalScrollBarVisibility = ScrollBarVisibility.Never,
};

			 // CenterAndExpand centers the stack vertically whenever it is shorter than the
			 // visible area.
			 contentLayout.Content = new StackLayout
			 {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = 10,
				Children =
				{
					logo,
					quizAppVersionLabel,
					veltarioLabel,
					sitoLabel,
                    flower,
					copyrightLabel

				}
			};

			Content = contentLayout;
		}

        AppInfoViewModel ViewModel => BindingContext as AppInfoViewModel;
    }
}
