/*
 * Builds the home screen: a grid of springboard buttons, one per book in the view model, a
 * tappable driving-school image and, in portrait only, an account avatar overlay under a parallax
 * header. The constructor creates the view model, the toolbar items and the buttons once.
 * CreateContent rebuilds every view each time OrientationChanged fires, reusing only the grid and
 * the button list. OnAppearing and OnDisappearing pair up to create and destroy the parallax
 * effect. OnAppearing also refreshes the course icon and whether the badge toolbar item is shown,
 * both read from App.Candidate.
 */
using System.Collections.Generic;
using Plugin.Permissions;
using PriviMex;
using PriviMex.Logger;
using PriviMex.Model.Entities;
using PriviMex.Pages;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.HomePage;
using PriviMex.Views.Item;
using Xamarin.Essentials;
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace PriviMex.Pages
{
    public class HomePage : BasePage
    {
        /// <summary>
        /// Built once in the constructor and handed to the grid on every rebuild, so the same
        /// button instances and their tap recognizers survive orientation changes.
        /// </summary>
        List<SpringboardButton> springboardButtonList;
        /// <summary>
        /// Created lazily and kept across rebuilds; it is cleared and refilled rather than
        /// replaced.
        /// </summary>
        HomePageGrid contentGrid;
        private RelativeLayout _bodyLayout;
        ParallaxView _parallaxView;
        ContentView _bodyView, _headerView;
        CachedImage _headerImage;
        private AccountImageLayout _accountImageLayout;
        private ToolbarItem _badgeToolbarItem;
        private ScrollView _landscapeScrollView;
        private CardView _drivingSchoolImageCardView;

        HomeViewModel ViewModel =>
            BindingContext as HomeViewModel;

        public HomePage()
        {
            BackgroundColor = Color.FromHex("#EAEAEA");
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            // Must be assigned before MakeToolbarItems and the book loop, because both read
            // commands and data through ViewModel, which is a cast of this context.
            BindingContext = new HomeViewModel(Navigation, new LocalSettingsService());
            this.SetBinding(TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));
            MakeToolbarItems();

            springboardButtonList = new List<SpringboardButton>();
            // One button per book; each tap passes its own book as the parameter of the shared
            // BookSelectedCommand.
            foreach (BookItem book in ViewModel.DravofenBooks)
            {
                SpringboardButton button = new SpringboardButton(book);
                button.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    CommandParameter = book,
                    Command = ViewModel.BookSelectedCommand,
                });
                springboardButtonList.Add(button);
            }
        }

        /// <summary>
        /// Drops references to the previous layout so the portrait-only fields stay null in
        /// landscape; OnAppearing and UpdateCourseImage test those fields for null to know which
        /// layout is live.
        /// </summary>
        void ResetViews()
        {
            _bodyLayout = null;
            _bodyView = null;
            _headerView = null;
            _parallaxView = null;
            _headerImage = null;
            _accountImageLayout = null;
            _landscapeScrollView = null;
            _drivingSchoolImageCardView = null;
        }

        private void CreateContent()
        {
            if (contentGrid == null)
            {
                contentGrid = new HomePageGrid();
            }

            // Removes the old buttons before adding them again, since the same instances are
            // placed for the new orientation.
            contentGrid.Clear();
            contentGrid.SetContent(springboardButtonList, currentOrientationValue);

            ResetViews();

            _bodyLayout = new RelativeLayout
            {
                Margin = new Thickness(-3, 35, -4, 0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = false,
            };

            // The grid fills the body, shifted down 3 units from the parent's top.
            _bodyLayout.Children.Add(contentGrid,
                Constraint.RelativeToParent(parent =>
                {
                    return parent.X;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Y + 3;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Width;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Height;
                })
             );
            
            if (currentOrientationValue == EOrientationValue.Portrait)
            {
                _accountImageLayout = new AccountImageLayout();
                _accountImageLayout.AccountImage.SetBinding(CachedImage.SourceProperty, nameof(ViewModel.AvatarPath));
                // Set once here; UpdateCourseImage later replaces it only when the active
                // listing's Id changes.
                _accountImageLayout.CourseImage.Source = MediaService.GetListingIcon(App.Candidate.CodiceAttivo.Listato.Kid);
                _accountImageLayout.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = ViewModel.OpenAccountSettingsCommand,
                });
                // A 90×90 box with its left edge at Width/2 − 45 and its top at Y − 45, so it is
                // centred horizontally and half of it sits above the body's top edge; with a width
                // of 400 it spans x 155 to 245.
                _bodyLayout.Children.Add(_accountImageLayout,
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Width / 2 - 45;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Y - 45;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return 90;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return 90;
                })
                );
            }

            // Cached copies of this image expire after 30 seconds.
            var drivingSchoolImage = new CachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CacheDuration = System.TimeSpan.FromSeconds(30),
                Aspect = Aspect.AspectFit,
            };
            drivingSchoolImage.SetBinding(CachedImage.SourceProperty, nameof(ViewModel.DrivingSchoolImage));
            _drivingSchoolImageCardView = new CardView
            {
                Content = drivingSchoolImage,
            };
            _drivingSchoolImageCardView.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.OpenDrivingSchoolPageCommand,
            });
            // Its top reads contentGrid.Height when the constraint is evaluated, giving a
            // 200-unit-high card placed 2 units below the buttons.
            _bodyLayout.Children.Add(_drivingSchoolImageCardView,
                Constraint.RelativeToParent(parent => parent.X),
                Constraint.RelativeToParent(parent => parent.Y + contentGrid.Height + 2),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => 200));
            var bottomEmptyView = new CardView
            {
                BackgroundColor = Color.FromHex("#EAEAEA"),
            };
            // A card in the page background colour, 200 units high, placed 200 units below the
            // bottom of the grid.
            _bodyLayout.Children.Add(bottomEmptyView,
                Constraint.RelativeToParent(parent => parent.X),
                Constraint.RelativeToParent(parent => parent.Y + contentGrid.Height + 200),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => 200));
            
            // Portrait wraps the body in a parallax view with a header image; landscape falls
            // through to a plain scroll view.
            if (currentOrientationValue == EOrientationValue.Portrait)
            {
                _headerImage = new CachedImage
                {
                    Source = MediaService.ResolveOSImagePath("header.jpg"),
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.Start,
                };

                // Height is the screen height minus the tab, status and action bars, plus 73; for
                // example 800 − 56 − 24 − 56 + 73 = 737.
                _bodyView = new ContentView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = App.DisplayScreenHeight - App.TabBarHeight - App.StatusBarHeight - App.ActionBarHeight + 73,
                    Content = _bodyLayout,
                };
                _headerView = new ContentView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    Content = _headerImage,
                };

                // The body is offset 145 units from the top while the header holds the image.
                _parallaxView = new ParallaxView
                {
                    BodyMargin = new Thickness(0, 145, 0, 0),
                    HeaderContent = _headerView,
                    BodyContent = _bodyView,
                    HeaderScrollSpeed = 2
                };
                
                Content = _parallaxView;

                // Called only after Content is assigned; the early return skips the landscape
                // setup below.
                _parallaxView.CreateParallaxView();
                return;
            }

            _landscapeScrollView = new ScrollView
            {
                IsClippedToBounds = false,
                Content = _bodyLayout,
            };

            Content = _landscapeScrollView;
        }
        /// <summary>
        /// Records the new orientation before rebuilding, because CreateContent branches on
        /// currentOrientationValue.
        /// </summary>
        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            currentOrientationValue = newOrientation;
            
            CreateContent();
        }

        /// <summary>
        /// The badge item is created and kept in a field even when it is not added, so
        /// UpdateBadgeToolbarItem can add or remove it later; the chat item is decided once here
        /// and not revisited.
        /// </summary>
        private void MakeToolbarItems()
        {
            _badgeToolbarItem = new ToolbarItem
            {
                IconImageSource = MediaService.ResolveOSImagePath("ic_badge_toolbar.png"),
                Command = ViewModel.OpenBadgePageCommand,
                Order = ToolbarItemOrder.Primary,
            };

            if (App.Candidate.HasBadge())
            {
                ToolbarItems.Add(_badgeToolbarItem);
            }

            if (ViewModel.ChatEnabled)
            {
                var chatToolbarItem = new ToolbarItem
                {
                    IconImageSource = MediaService.ResolveOSImagePath("ic_message_toolbar.png"),
                    Command = ViewModel.OpenMessagingPageCommand,
                    Order = ToolbarItemOrder.Primary,
                };
                ToolbarItems.Add(chatToolbarItem);
            }
        }

        /// <summary>
        /// Re-creates the parallax effect that OnDisappearing destroys, so returning to the page
        /// restores it; in landscape the field is null and this is skipped.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_parallaxView != null)
            {
                _parallaxView.CreateParallaxView();
            }
            UpdateCourseImage();
            UpdateBadgeToolbarItem();
            ViewModel.OnAppearing();
            ViewModel.DisplayPolicyPopupAndWhatsNewCommand.Execute(null);
        }
        
        /// <summary>
        /// -1 means no listing has been seen yet, so the first call with a portrait layout loads
        /// the icon.
        /// </summary>
        int _activeListing = -1;
        void UpdateCourseImage()
        {
            // Any exception, such as a null CodiceAttivo or Listato on the candidate, is logged by
            // its stack trace and the icon is left as it was.
            try
            {
                var listing = App.Candidate.CodiceAttivo.Listato.Id;
                if (_accountImageLayout != null)
                {
                    // Reloads only when the listing differs from the one last seen, so an
                    // unchanged listing keeps its current image source across appearances.
                    if (_activeListing != listing)
                    {
                        _activeListing = listing;
                        _accountImageLayout.CourseImage.Source = MediaService.GetListingIcon(App.Candidate.CodiceAttivo.Listato.Kid);
                    }
                }
            }
            catch (System.Exception e)
            {
                SLogger.Log(e.StackTrace);
            }
        }

        void UpdateBadgeToolbarItem()
        {
            try
            {
                if (App.Candidate.HasBadge())
                {
                    if (!ToolbarItems.Contains(_badgeToolbarItem))
                    {
                        // Inserted at index 0 so the badge stays ahead of the chat item, matching
                        // the order in which MakeToolbarItems adds them.
                        ToolbarItems.Insert(0, _badgeToolbarItem);
                    }
                }
                else
                {
                    if (ToolbarItems.Contains(_badgeToolbarItem))
                    {
                        ToolbarItems.Remove(_badgeToolbarItem);
                    }
                }
            }
            catch (System.Exception e)
            {
                SLogger.Log(e.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.OnDisappearing();
            // Tears down the parallax effect while the page is hidden; OnAppearing rebuilds it.
            if(_parallaxView!=null)
                _parallaxView.DestroyParallaxView();
        }
    }
}
