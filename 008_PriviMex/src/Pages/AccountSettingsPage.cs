/*
 * Builds an account settings screen in Xamarin.Forms with two visual states: a normal state, and
 * an image-edit state reached by tapping the avatar or its edit icon. The constructor builds the
 * whole view tree once, binds it to an AccountSettingsViewModel and wires the tap gestures. The
 * tap handlers, OrientationChanged and OnDisappearing then move the same controls between the two
 * states. They change the title, the cancel icon, the disconnect toolbar item, the bottom photo
 * menu and the avatar scale and translations. The page Title string doubles as the flag that says
 * which state is active, and the bottom menu's visibility is the second such flag.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages

{
    /// <summary>
    /// Page whose edit state is tracked through Title and _stackLayoutBottomMenuItems.IsVisible
    /// rather than a dedicated field, so both must stay in step across every enter and exit path.
    /// </summary>
    public class AccountSettingsPage : BasePage
    {
        CachedImage _avatarCircleImage;
        CachedImage _cancelImage;
        CachedImage _editImage;

        Label _userNameLabel;

        readonly StackLayout _imageLayout;
        StackLayout _contentLayout;
        StackLayout _scrollViewTableView;
        StackLayout _stackLayoutBottomMenuItems;
        /// <summary>
        /// Kept in a field so it can be removed when editing starts and added back by both exit
        /// paths.
        /// </summary>
        readonly ToolbarItem _disconnectToolbarItem;

        /// <summary>
        /// Yields null if BindingContext is ever replaced with a different type, so every member
        /// access below depends on the constructor's assignment.
        /// </summary>
        AccountSettingsViewModel ViewModel => BindingContext as AccountSettingsViewModel;

        public AccountSettingsPage() : base()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // The view model must be assigned before the toolbar item, buttons and cells read its
            // commands below; otherwise ViewModel would be null at those points.
            BindingContext = new AccountSettingsViewModel(Navigation, new LocalSettingsService());
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));

            BackgroundImageSource = MediaService.ResolveOSImagePath("background_account.jpg");

            // Signs the user out through the view model; it is hidden only while the image-edit
            // state is active.
            _disconnectToolbarItem = new ToolbarItem
            {
                IconImageSource = MediaService.ResolveOSImagePath("ic_sign_out.png"),
                Command = ViewModel.DisconnectAccountCommand
            };
            ToolbarItems.Add(_disconnectToolbarItem);

            TableView table = new TableView
            {
                BackgroundColor = Color.White,
                Intent = TableIntent.Settings,
                RowHeight = 60
            };

            TableRoot root = new TableRoot();

            // 100×100 avatar drawn as a circle with a 4-unit white border; edit mode scales it by
            // 3 to an apparent 300×300.
            _avatarCircleImage = new CachedImage
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CacheDuration = new TimeSpan(0),
                Transformations = new System.Collections.Generic.List<FFImageLoading.Work.ITransformation> {
                    new CircleTransformation {
                        BorderHexColor = "#FFFFFF",
                        BorderSize = 4
                    }
                },
                HeightRequest = 100,
                WidthRequest = 100,
                Aspect = Aspect.AspectFit
            };
            // Source follows the view model's AvatarPath, so the gallery, camera and reset
            // commands update the picture through the binding.
            _avatarCircleImage.SetBinding(CachedImage.SourceProperty, new Binding("AvatarPath"));

            // Starts with no cancel icon; the edit-mode handler assigns one and both exit paths
            // clear it again, so it is tappable only while editing.
            _cancelImage = new CachedImage
            {
                CacheDuration = new TimeSpan(0),
                Margin = new Thickness(16, 0, 0, 0),
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Source = string.Empty,
                Aspect = Aspect.AspectFit
            };

            // Filled once at construction, not bound, so a username change shows only when the
            // page is rebuilt.
            _userNameLabel = new Label
            {
                TextColor = Color.White,
                Text = App.Candidate.GetUsername(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };

            // Inside the 100-wide AbsoluteLayout this 25-wide icon sits at x 0, and TranslationX
            // 70 shifts it to span 70 to 95, near the avatar's right edge.
            _editImage = new CachedImage
            {
                CacheDuration = new TimeSpan(0),
                Source = MediaService.ResolveOSImagePath("ic_edit_image.png"),
                Aspect = Aspect.AspectFit,
                WidthRequest = 25,
                HeightRequest = 25,
                TranslationX = 70,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            

            // Each cell runs a view model command with a null parameter when tapped.
            var sSectionAccount = new SViewCell(MediaService.ResolveOSImagePath("ic_manage.png"), "Codici", "Gestisci i tuoi codici DRAVOFEN QuizApp");
            sSectionAccount.Tapped += (s, e) => ViewModel.OpenCodeSettingsCommand.Execute(null);

            var sSectionFtpClient = new SViewCell(MediaService.ResolveOSImagePath("ic_download_folder.png"), "Scarica quiz personalizzati", "Che la tua autoscuola ha creato per te");
            sSectionFtpClient.Tapped += (s, e) => ViewModel.DownloadCustomSheetCommand.Execute(null);

            var sSectionFtpSync = new SViewCell(MediaService.ResolveOSImagePath("ic_upload.png"), "Sincronizza risultati", "Invia i quiz svolti alla tua autoscuola");
            sSectionFtpSync.Tapped += (s, e) => ViewModel.SyncSheetSettingsCommand.Execute(null);

            var sSectionBadges = new SViewCell(MediaService.ResolveOSImagePath("ic_badge.png"), "I tuoi successi", "Guarda e condividi i tuoi successi");
            sSectionBadges.Tapped += (s, e) => ViewModel.OpenBadgePageCommand.Execute(null);

            var section = new TableSection
            {
                sSectionAccount,
                sSectionFtpClient,
                sSectionFtpSync,
                sSectionBadges
            };

            table.Root = root;
            root.Add(section);

            _scrollViewTableView = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { table }
            };

            // The three photo buttons share the hidden bottom bar and run the view model's
            // gallery, camera and reset commands.
            var openGalleryButton = new Button
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 30,
                BackgroundColor = Color.Transparent,
                ImageSource = MediaService.ResolveOSImagePath("ic_photo_library.png"),
                Command = ViewModel.InvokeLibrary
            };

            var openCameraButton = new Button
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                ImageSource = MediaService.ResolveOSImagePath("ic_camera.png"),
                Command = ViewModel.InvokeCamera
            };

            var deleteImageButton = new Button
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 30,
                BackgroundColor = Color.Transparent,
                ImageSource = MediaService.ResolveOSImagePath("ic_trash.png"),
                Command = ViewModel.ResetAvatarCommand
            };

            // Hidden in the normal state; its IsVisible is also read by OrientationChanged to tell
            // whether edit mode is active.
            _stackLayoutBottomMenuItems = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0, 4, 0, 4),
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    openGalleryButton,
                    openCameraButton,
                    deleteImageButton
                }
            };

            // Stacks the cancel icon, the avatar with its edit icon overlaid and the username
            // above the table.
            _imageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                MinimumWidthRequest = 150,
                Children =
                {
                    _cancelImage,
                    new AbsoluteLayout
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        WidthRequest = 100,
                        HeightRequest = 100,
                        Children = {
                            _avatarCircleImage,
                            _editImage
                        }
                    },
                    _userNameLabel
                }
            };

            // Its Orientation is switched by OrientationChanged, placing the avatar block above
            // the table in portrait and beside it in landscape.
            _contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    _imageLayout,
                    _scrollViewTableView
                }
            };

            // The bottom menu sits outside _contentLayout, so it stays horizontal whatever the
            // orientation.
            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { _contentLayout, _stackLayoutBottomMenuItems }
            };

            Content = layout;

            // Runs last because both helpers attach recognizers to images created above.
            AddTapGestureForCancelEdit();
            AddTapGestureOnAvatarImage();
        }

        /// <summary>
        /// Rotating while editing switches between the enlarged portrait layout and the plain
        /// layout used in landscape, without leaving edit mode.
        /// </summary>
        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);

            // Stored so the tap handlers know whether to apply the enlarge or shrink transforms.
            currentOrientationValue = newOrientation;

            // The null checks skip this work if the fields have not yet been assigned.
            if (_contentLayout != null)
            {
                _contentLayout.Orientation = (newOrientation == EOrientationValue.Portrait) ? StackOrientation.Vertical : StackOrientation.Horizontal;
            }

            // Only the edit state needs transforms changed; in the normal state they are already
            // neutral.
            if (_stackLayoutBottomMenuItems != null && _stackLayoutBottomMenuItems.IsVisible)
            {
                // Landscape puts the table beside the avatar, so everything returns to scale 1 and
                // zero translation.
                if (newOrientation == EOrientationValue.Landscape)
                {
                    if (Animations.Enabled())
                    {
                        // Animated and instant branches reach the same final values; the avatar
                        // takes 300 ms and the label and table 450 ms.
                        Task.WhenAny(
                            _avatarCircleImage.ScaleTo(1, 300),
                            _avatarCircleImage.TranslateTo(0, 0, 300),
                            _userNameLabel.TranslateTo(0, 0, 450),
                            _scrollViewTableView.TranslateTo(0, 0, 450));
                    }
                    else
                    {
                        _avatarCircleImage.Scale = 1;
                        _avatarCircleImage.TranslationX = 0;
                        _avatarCircleImage.TranslationY = 0;
                        _userNameLabel.TranslationX = 0;
                        _userNameLabel.TranslationY = 0;
                        _scrollViewTableView.TranslationX = 0;
                        _scrollViewTableView.TranslationY = 0;
                    }

                    // Restores the 100-unit minimum to match the unscaled avatar.
                    _avatarCircleImage.MinimumHeightRequest = 100;
                    _avatarCircleImage.MinimumWidthRequest = 100;
                }
                else
                {
                    // Portrait edit layout: label and table are moved 1000 units down, and the
                    // avatar is tripled and shifted 100 down.
                    if (Animations.Enabled())
                    {
                        Task.WhenAny(
                            _userNameLabel.TranslateTo(0, 1000, 450),
                            _scrollViewTableView.TranslateTo(0, 1000, 450),
                            _avatarCircleImage.ScaleTo(3, 300),
                            _avatarCircleImage.TranslateTo(0, 100, 300));
                    }
                    else
                    {
                        _avatarCircleImage.Scale = 3;
                        _avatarCircleImage.TranslationX = 0;
                        _avatarCircleImage.TranslationY = 100;
                        _userNameLabel.TranslationX = 0;
                        _userNameLabel.TranslationY = 1000;
                        _scrollViewTableView.TranslationX = 0;
                        _scrollViewTableView.TranslationY = 1000;
                    }
                    // 100 × 3 = 300, so the minimum size request matches the enlarged avatar.
                    _avatarCircleImage.MinimumHeightRequest = 300;
                    _avatarCircleImage.MinimumWidthRequest = 300;
                }
            }
        }

        /// <summary>
        /// Clears the flag that OnDisappearing checks, so each new appearance starts with the flag
        /// false.
        /// </summary>
        protected override void OnAppearing()
        {
            ViewModel.IsEditNewImage = false;
        }

        /// <summary>
        /// Leaves edit mode when the page disappears while editing, unless the view model has set
        /// IsEditNewImage.
        /// </summary>
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            

            // The string must match exactly the title set in
            // TapEditAvatarImageGestureRecognizer_Tapped, because the title is the state flag.
            if (Title == "La tua immagine" && !ViewModel.IsEditNewImage)
            {
                _stackLayoutBottomMenuItems.IsVisible = false;
                _cancelImage.Source = string.Empty;
                Title = "Account";
                // Re-added here because entering edit mode removed it.
                ToolbarItems.Add(_disconnectToolbarItem);

                // Resets transforms whatever the orientation, unlike the cancel handler, which
                // does so only in portrait.
                if (Animations.Enabled())
                {
                    await Task.WhenAny(
                        _avatarCircleImage.ScaleTo(1, 300),
                        _avatarCircleImage.TranslateTo(0, 0, 300),
                        _userNameLabel.TranslateTo(0, 0, 450),
                        _scrollViewTableView.TranslateTo(0, 0, 450));
                }
                else
                {
                    _avatarCircleImage.Scale = 1;
                    _avatarCircleImage.TranslationX = 0;
                    _avatarCircleImage.TranslationY = 0;
                    _userNameLabel.TranslationX = 0;
                    _userNameLabel.TranslationY = 0;
                    _scrollViewTableView.TranslationX = 0;
                    _scrollViewTableView.TranslationY = 0;
                }
                
                _editImage.IsVisible = true;
            }
        }

        /// <summary>
        /// One recognizer instance is shared by the avatar and the edit icon, so a tap on either
        /// one enters edit mode.
        /// </summary>
        void AddTapGestureOnAvatarImage()
        {
            var tapEditAvatarImageGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };

            tapEditAvatarImageGestureRecognizer.Tapped += TapEditAvatarImageGestureRecognizer_Tapped;
            _avatarCircleImage.GestureRecognizers.Add(tapEditAvatarImageGestureRecognizer);
            _editImage.GestureRecognizers.Add(tapEditAvatarImageGestureRecognizer);
        }

        /// <summary>
        /// Enters edit mode: sets the state markers first, then in portrait animates or snaps to
        /// the enlarged layout.
        /// </summary>
        async void TapEditAvatarImageGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Read by OnDisappearing to detect the edit state.
            Title = "La tua immagine";
            _cancelImage.Source = MediaService.ResolveOSImagePath("ic_cancel.png");
            // Removing the item when it is not present has no effect, so a repeated tap here
            // leaves the toolbar unchanged.
            ToolbarItems.Remove(_disconnectToolbarItem);
            _stackLayoutBottomMenuItems.IsVisible = true;
            _editImage.IsVisible = false;

            // Landscape needs no transforms; if the device later rotates to portrait,
            // OrientationChanged applies them.
            if (currentOrientationValue == EOrientationValue.Portrait)
            {
                if(Animations.Enabled())
                {
                    // WhenAny resumes once the first animation ends, about 300 ms, while the 450
                    // ms moves are still running when the minimum sizes are set.
                    await Task.WhenAny(
                        _userNameLabel.TranslateTo(0, 1000, 450),
                        _scrollViewTableView.TranslateTo(0, 1000, 450),
                        _avatarCircleImage.ScaleTo(3, 300),
                        _avatarCircleImage.TranslateTo(0, 100, 300));
                }
                else
                {
                    _avatarCircleImage.Scale = 3;
                    _avatarCircleImage.TranslationX = 0;
                    _avatarCircleImage.TranslationY = 100;
                    _userNameLabel.TranslationX = 0;
                    _userNameLabel.TranslationY = 1000;
                    _scrollViewTableView.TranslationX = 0;
                    _scrollViewTableView.TranslationY = 1000;
                }

                _avatarCircleImage.MinimumHeightRequest = 300;
                _avatarCircleImage.MinimumWidthRequest = 300;
            }
        }

        /// <summary>
        /// Attaches the tap that leaves edit mode to the cancel icon.
        /// </summary>
        void AddTapGestureForCancelEdit()
        {
            var tapCancelEditAvatarGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };

            tapCancelEditAvatarGestureRecognizer.Tapped += TapCancelEditAvatarGestureRecognizer_Tapped;
            _cancelImage.GestureRecognizers.Add(tapCancelEditAvatarGestureRecognizer);
        }

        /// <summary>
        /// Leaves edit mode: clears the state markers, restores the toolbar item and, in portrait,
        /// undoes the enlarge transforms.
        /// </summary>
        async void TapCancelEditAvatarGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _stackLayoutBottomMenuItems.IsVisible = false;
            _cancelImage.Source = string.Empty;
            Title = "Account";
            // Adding it again without a matching removal would show the item twice; the cancel
            // icon is cleared above, so it exists only while editing.
            ToolbarItems.Add(_disconnectToolbarItem);

            // In landscape the transforms were never applied, so only the markers and the edit
            // icon need resetting.
            if (currentOrientationValue == EOrientationValue.Portrait)
            {
                if(Animations.Enabled())
                {
                    await Task.WhenAny(
                        _avatarCircleImage.ScaleTo(1, 300),
                        _avatarCircleImage.TranslateTo(0, 0, 300),
                        _userNameLabel.TranslateTo(0, 0, 450),
                        _scrollViewTableView.TranslateTo(0, 0, 450));
                }
                else
                {
                    _avatarCircleImage.Scale = 1;
                    _avatarCircleImage.TranslationX = 0;
                    _avatarCircleImage.TranslationY = 0;
                    _userNameLabel.TranslationX = 0;
                    _userNameLabel.TranslationY = 0;
                    _scrollViewTableView.TranslationX = 0;
                    _scrollViewTableView.TranslationY = 0;
                }
                _avatarCircleImage.MinimumHeightRequest = 100;
                _avatarCircleImage.MinimumWidthRequest = 100;
            }
            // Shown again in both orientations, because entering edit mode always hides it.
            _editImage.IsVisible = true;
        }
    }
}
