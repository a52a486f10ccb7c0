/*
 * Hosts a live lesson ("aula") at roomUrl and lets the user leave it. On Android the page builds
 * its own web view and a bar whose "Esci" button runs the view model's ExitSessionCommand. Both
 * are placed in the grid only when BasePage reports a size change, and they are placed again on
 * each later change. On every other platform the page stays blank: the URL opens through the
 * IInvokeSafariVC dependency, and when that view is dismissed the view model's subscription is
 * reset.
 */
using System;

using Xamarin.Forms;
using PriviMex.Dependencies;
using PriviMex.SettingsService;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace PriviMex.Pages
{
    public class AulaWebPage : BasePage
    {
        internal AulaWebView sessionWebView;
        private TabBarView _tabBarView;
        private Grid contentGrid;

        private AulaWebViewModel ViewModel => BindingContext as AulaWebViewModel;

        public AulaWebPage(string sessionId, string roomUrl)
        {
            BindingContext = new AulaWebViewModel(sessionId, new LocalSettingsService());
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            if (Device.RuntimePlatform == "Android")
            {
                // When the view model raises DisposeWebView with a true value, the page drops its
                // own reference to the web view.
                ViewModel.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "DisposeWebView" && ViewModel.DisposeWebView)
                        if (sessionWebView != null) {
                            sessionWebView = null;
                        }
                };

                
                sessionWebView = new AulaWebView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Source = new UrlWebViewSource { Url = roomUrl }
                };
                // Uri receives the same roomUrl that Source already loads.
                sessionWebView.Uri = roomUrl;
                _tabBarView = new TabBarView("Aula Web", "Esci");
                _tabBarView.Back.IsVisible = false;
                // Tapping the bar's continue element ("Esci") runs ExitSessionCommand with no
                // parameter.
                _tabBarView.Continue.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ViewModel.ExitSessionCommand.Execute(null)) });

                contentGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0
                };
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Row 0 sizes itself to the tab bar, and row 1 takes the remaining height.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // The grid starts empty; UpdateLayoutForCurrentOrientation fills it on the first
                // OrientationChanged call from BasePage.
                Content = contentGrid;
            }
            else
            {
                // The page shows nothing itself, because the room opens in the view invoked below.
                Content = new StackLayout();
               var iv = DependencyService.Get<IInvokeSafariVC>();
               iv.invokeSafari(roomUrl);
               
               iv.dismissEvent += AulaWebPage_dismissEvent;
            }
        }

        private void AulaWebPage_dismissEvent(object sender, EventArgs e)
        {
            // DependencyService.Get returns the shared global instance by default, so this
            // detaches the same handler attached in the constructor and stops it from running
            // again on a later dismissal.
            DependencyService.Get<IInvokeSafariVC>().dismissEvent -= AulaWebPage_dismissEvent;
            ViewModel.ResetSubscription();
        }

        protected override void OnDisappearing()
        {
            
            base.OnDisappearing();


        }
        protected override void OnAppearing()
        {
            
            base.OnAppearing();


        }
        private void UpdateLayoutForCurrentOrientation()
        {
            // In portrait the tab bar is removed before it is added again, so only one instance is
            // in the grid, and it sits in row 0 above the web view.
            if (currentOrientationValue == EOrientationValue.Portrait)
            {
                contentGrid.Children.Remove(_tabBarView);
                contentGrid.Children.Add(sessionWebView, 0, 1);
                contentGrid.Children.Add(_tabBarView, 0, 0);
                Grid.SetRowSpan(sessionWebView, 2);
            }
            else
            {
                // In landscape the tab bar is taken out and the web view starts at row 0 spanning
                // two rows, so it fills the whole page.
                contentGrid.Children.Add(sessionWebView, 0, 0);
                contentGrid.Children.Remove(_tabBarView);
                Grid.SetRowSpan(sessionWebView, 2);
            }
        }

        protected override async void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);    
            // On iOS the grid is never built, so the handler stops here after the base call.
            if (Device.RuntimePlatform == "iOS") return;
            currentOrientationValue = newOrientation;
            // Both branches call the same method, which reads currentOrientationValue to choose
            // the layout.
            switch (newOrientation)
            {
                case EOrientationValue.Portrait:
                    UpdateLayoutForCurrentOrientation();
                    break;

                default:
                    UpdateLayoutForCurrentOrientation();
                    break;
            }
        }
    }
}
