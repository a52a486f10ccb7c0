/*
 * Builds the app's root screen as four bottom tabs (home, language, account settings and
 * settings), each a page wrapped in its own SNavigationPage stack, and passes its own appearing
 * and disappearing on to MenuViewModel. The tabs work together through MessagingCenter. The home,
 * language and account tabs subscribe while shown and unsubscribe when hidden. Their handlers
 * switch tabs on the main thread by index into Children, so those indices depend on the order in
 * which the constructor adds the tabs. Hiding a tab pops its stack back to the root page, except
 * on home when the current page reports an operation in progress. The Android back button on a
 * settings-type tab returns to home.
 */
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using static PriviMex.Views.SNavigationPage;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace PriviMex.Pages
{
	public class MenuPage : STabbedPage
	{
		/// <summary>
		/// The `as` cast yields null if BindingContext is ever replaced by something that is not a
		/// MenuViewModel.
		/// </summary>
		MenuViewModel ViewModel =>
			BindingContext as MenuViewModel;

		/// <summary>
		/// Inizializza l'oggetto <see cref="MenuPage"/>.
		/// </summary>
		public MenuPage()
		{
			// Set before anything else, so ViewModel resolves by the time OnAppearing runs.
			BindingContext = new MenuViewModel();

			this.BarBackgroundColor = Color.FromHex("#004E90");
			// Android only: the tab bar goes at the bottom, and swipe paging is turned off through
			// both calls, so tabs change only by tapping or by code.
			this.On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
			this.On<Xamarin.Forms.PlatformConfiguration.Android>().DisableSwipePaging();
			this.On<Xamarin.Forms.PlatformConfiguration.Android>().SetIsSwipePagingEnabled(false);
			NavigationPage.SetBackButtonTitle(this, String.Empty);

			Title = "Dravofen QuizApp";

			// Adding order fixes the indices the handlers use: 0 is home, 1 is language, 2 is
			// account settings and 3 is settings.
			Children.Add(BuildHomeNavigationPage());
			Children.Add(BuildLanguageNavigationPage());
			Children.Add(BuildAccountSettingsNavigationPage());
			Children.Add(BuildSettingsNavigationPage());
		}

		protected override void OnAppearing()
		{
			// The view model is notified before the base Page raises its own Appearing.
			ViewModel.OnAppearing();
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			ViewModel.OnDisappearing();
			base.OnDisappearing();
		}

		private NavigationPage BuildHomeNavigationPage()
		{
			var homePage = new HomePage
			{
				IconImageSource = MediaService.ResolveOSImagePath("ic_home.png"),
			};

			var homeNavigationPage = new SNavigationPage(homePage)
			{
				Title = homePage.Title,
				IconImageSource = homePage.IconImageSource,
				AutomationId = "HomeNavigationPage"
			};

			// Subscribes with this MenuPage as subscriber each time the home tab shows; the
			// Disappearing handler below removes it, so the message only switches tabs while home
			// is visible.
			homeNavigationPage.Appearing += (s, a) =>
			{
				MessagingCenter.Subscribe<PriviMex.ViewModels.HomeViewModel>(this, "OpenAccountSettingsPage", (sender) =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						/// Se la pagina è null, è già in corso un cambio di pagina, quindi esci.
						if (CurrentPage == null)
						{
							return;
						}

						// Index 2 is the account settings tab, as fixed by the constructor's
						// adding order.
						CurrentPage = Children[2];
						CurrentPage.Focus();
					});
				});
			};

			// A page that reports it is opening media, a sheet or a revision, or that is asking
			// permission or showing a calendar picker, keeps the home stack as it is. Every other
			// case pops back to HomePage.
			homeNavigationPage.Disappearing += async (s, a) =>
			{
				if (s is NavigationPage navigationPage)
				{
					if ( navigationPage.CurrentPage is MediaPage mediaPage )
					{
						if (!mediaPage.IsOpeningMedia)
						{
							await homeNavigationPage.PopToRootAsync();
						}
					} else if ( navigationPage.CurrentPage is SheetListPage sheetlist )
                    {
						if(!sheetlist.IsOpeningSheet)
                        {
							await homeNavigationPage.PopToRootAsync();
						}
                    } else if ( navigationPage.CurrentPage is AgendaPage agenda )
                    {
						// Both flags must be false to pop; either one being true keeps the
						// AgendaPage on the stack.
						if(!agenda.AskingPermission && !agenda.CalendarPickerIsVisible)
                        {
							await homeNavigationPage.PopToRootAsync();
						}
                    } else if ( navigationPage.CurrentPage is BooksListPage books )
                    {
						if(!books.IsOpeningRevision )
                        {
							await homeNavigationPage.PopToRootAsync();
                        }
                    } else
					{
						await homeNavigationPage.PopToRootAsync();
					}
				}

				// Runs after the awaited pop, so a message arriving during the pop can still
				// switch tabs.
				MessagingCenter.Unsubscribe<PriviMex.ViewModels.HomeViewModel>(this, "OpenAccountSettingsPage");
				MessagingCenter.Unsubscribe<PriviMex.ViewModels.HomeViewModel>(this, "OpenDrivingSchoolPage");
			};

			return homeNavigationPage;
		}

		private NavigationPage BuildLanguageNavigationPage()
		{
			var languagePage = new LanguageSettingsPage
			{
				IconImageSource = MediaService.ResolveOSImagePath("ic_earth.png")
			};

			var languageNavigationPage = new SNavigationPage(languagePage)
			{
				Title = "Lingua",
				IconImageSource = languagePage.IconImageSource,
				AutomationId = "LanguageNavigationPage"
			};

			languageNavigationPage.Appearing += (s, a) =>
			{
				// A finished language switch sends the user back to the home tab at index 0.
				MessagingCenter.Subscribe<LanguageSettingsViewModel>(this, "SwitchLanguageCompleted", (sender) =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						/// Se la pagina è null, è già in corso un cambio di pagina, quindi esci.
						if (CurrentPage == null)
						{
							return;
						}

						CurrentPage = Children[0];
						CurrentPage.Focus();
					});
				});
			};

			languageNavigationPage.Disappearing += async (s, a) =>
			{
				MessagingCenter.Unsubscribe<LanguageSettingsViewModel>(this, "SwitchLanguageCompleted");
				await languageNavigationPage.PopToRootAsync();
			};

			// Subscribed once while the tab is built rather than on Appearing, so languagePage
			// refreshes on a code switch even while another tab is showing.
			MessagingCenter.Subscribe<CodeSettingsViewModel>(this, "SwitchCodeCompleted", (sender) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					languagePage.Refresh();
				});
			});

			return languageNavigationPage;
		}

		private NavigationPage BuildAccountSettingsNavigationPage()
		{
			var accountSettingsPage = new AccountSettingsPage
			{
				IconImageSource = MediaService.ResolveOSImagePath("ic_account.png")
			};

			var accountSettingsNavigationPage = new SNavigationPage(accountSettingsPage)
			{
				Title = accountSettingsPage.Title,
				IconImageSource = accountSettingsPage.IconImageSource,
				AutomationId = "AccoungNavigationPage"
			};

			accountSettingsNavigationPage.Appearing += (s, a) =>
			{
				// This uses the same message as the language page's refresh subscription but its own
				// subscriber, so Unsubscribe on Disappearing leaves the one made at build time.
				MessagingCenter.Subscribe<CodeSettingsViewModel>(accountSettingsNavigationPage, "SwitchCodeCompleted", (sender) =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						/// Se la pagina è null, è già in corso un cambio di pagina, quindi esci.
						if (CurrentPage == null)
						{
							return;
						}

						// On a code switch while the account tab is showing, selection jumps to
						// home at index 0.
						CurrentPage = Children[0];
						CurrentPage.Focus();
					});
				});
			};

			accountSettingsNavigationPage.Disappearing += async (s, a) =>
			{
				MessagingCenter.Unsubscribe<CodeSettingsViewModel>(accountSettingsNavigationPage, "SwitchCodeCompleted");
				await accountSettingsNavigationPage.PopToRootAsync();
			};

			return accountSettingsNavigationPage;
		}

		private NavigationPage BuildSettingsNavigationPage()
		{
			var settingsPage = new SettingsPage
			{
				IconImageSource = MediaService.ResolveOSImagePath("ic_settings.png")
			};

			var settingsNavigationPage = new SNavigationPage(settingsPage)
			{
				Title = settingsPage.Title,
				IconImageSource = settingsPage.IconImageSource,
				AutomationId = "SettingsNavigationPage"
			};

			// The settings tab only resets its stack when hidden; it takes part in no messaging.
			settingsNavigationPage.Disappearing += async (s, a) =>
			{
				await settingsNavigationPage.PopToRootAsync();
			};

			return settingsNavigationPage;
		}

		protected override bool OnBackButtonPressed()
		{
			// With no selected tab there is nothing to redirect, so the default back handling
			// applies.
			if (this.CurrentPage == null)
			{
				return base.OnBackButtonPressed();
			}

			NavigationPage navigationPage = (NavigationPage)this.CurrentPage;
			if (navigationPage == null)
			{
				return base.OnBackButtonPressed();
			}

			// Matches only when the visible page of the selected tab is one of the three
			// settings-type roots. Back then selects home instead of running the default
			// behaviour.
			if (navigationPage.CurrentPage is LanguageSettingsPage ||
				navigationPage.CurrentPage is SettingsPage ||
				navigationPage.CurrentPage is AccountSettingsPage)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					CurrentPage = Children[0];
					CurrentPage.Focus();
				});
				// Returning true marks the press as handled, so the default back behaviour does
				// not run.
				return true;
			}

			return base.OnBackButtonPressed();
		}
	}
}
