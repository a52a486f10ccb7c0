/*
 * Declares Android resource ids as int constants, grouped in nested Drawable, Id and Layout
 * classes inside the partial Resource class. Because the classes are partial, they merge with any
 * other declarations of the same names in the assembly. Drawable, Id and Layout each run
 * ResourceIdManager.UpdateIdValues from a static constructor and forbid instances through a
 * private constructor. Styleable only declares public static int arrays, with no values. Warning
 * 1591, which is the compiler's notice about public members without XML comments, is switched off
 * for the file and restored at its end.
 */
#pragma warning disable 1591

// The parts of the aapt output that Resource.Designer.cs lacks: the Styleable fields its static
// constructor assigns, and the drawables, ids and layouts the Droid code uses (Resources/drawable, Resources/layout).
namespace PriviMex.Droid {
    
    
    public partial class Resource {
        
        public partial class Drawable {
            
            // aapt resource value: 0x7f070000
            public const int Icon = 2131165184;
            
            // aapt resource value: 0x7f070001
            public const int icon_silue = 2131165185;
            
            /// <summary>
            /// Runs once, before the first use of a non-constant static member or the first
            /// instance. Const fields are compiled into their callers as literals, so reading Icon
            /// or icon_silue by itself does not run it.
            /// </summary>
            static Drawable() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// Private, so the class is only a holder of constants and can never be instantiated.
            /// </summary>
            private Drawable() {
            }
        }
        
        public partial class Id {
            
            // aapt resource value: 0x7f080000
            public const int bottom_sheet_item_image = 2131230720;
            
            // aapt resource value: 0x7f080001
            public const int bottom_sheet_item_subtitle = 2131230721;
            
            // aapt resource value: 0x7f080002
            public const int bottom_sheet_item_title = 2131230722;
            
            // aapt resource value: 0x7f080003
            public const int videoView = 2131230723;
            
            // aapt resource value: 0x7f080004
            public const int videoview = 2131230724;
            
            // aapt resource value: 0x7f080005
            public const int whats_new_list = 2131230725;
            
            /// <summary>
            /// Same pattern as Drawable. videoView and videoview are two separate constants with
            /// different values, because C# names are case-sensitive, so a reference must match the
            /// casing exactly.
            /// </summary>
            static Id() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// Blocks instances, as in Drawable.
            /// </summary>
            private Id() {
            }
        }
        
        public partial class Layout {
            
            // aapt resource value: 0x7f0b0000
            public const int ActivityS360VideoPlayer = 2131427328;
            
            // aapt resource value: 0x7f0b0001
            public const int PlayerContent = 2131427329;
            
            // aapt resource value: 0x7f0b0002
            public const int bottom_sheet_list_fragment = 2131427330;
            
            // aapt resource value: 0x7f0b0003
            public const int bottom_sheet_list_item_fragment = 2131427331;
            
            /// <summary>
            /// Same static-constructor pattern for the layout ids. The same const rule applies:
            /// using Layout.PlayerContent as a plain value does not trigger this constructor.
            /// </summary>
            static Layout() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// Blocks instances, as in Drawable and Id.
            /// </summary>
            private Layout() {
            }
        }
        
        public partial class Styleable {
            
            /// <summary>
            /// None of these fields has an initializer, so each reads as null until something
            /// assigns it. They are public, static and not readonly, so any code can replace an
            /// array. A change to an element is seen by every reader of that field.
            /// </summary>
            public static int[] ActionBar;
            
            public static int[] ActionBarLayout;
            
            public static int[] ActionMenuItemView;
            
            public static int[] ActionMenuView;
            
            public static int[] ActionMode;
            
            public static int[] ActivityChooserView;
            
            public static int[] AlertDialog;
            
            public static int[] AnimatedStateListDrawableCompat;
            
            public static int[] AnimatedStateListDrawableItem;
            
            public static int[] AnimatedStateListDrawableTransition;
            
            public static int[] AppBarLayout;
            
            public static int[] AppBarLayoutStates;
            
            public static int[] AppBarLayout_Layout;
            
            public static int[] AppCompatImageView;
            
            public static int[] AppCompatSeekBar;
            
            public static int[] AppCompatTextHelper;
            
            public static int[] AppCompatTextView;
            
            public static int[] AppCompatTheme;
            
            public static int[] AspectRatioFrameLayout;
            
            public static int[] BottomAppBar;
            
            public static int[] BottomNavigationView;
            
            public static int[] BottomSheetBehavior_Layout;
            
            public static int[] ButtonBarLayout;
            
            public static int[] CardView;
            
            public static int[] Chip;
            
            public static int[] ChipGroup;
            
            public static int[] CirclePageIndicator;
            
            public static int[] CollapsingToolbarLayout;
            
            public static int[] CollapsingToolbarLayout_Layout;
            
            public static int[] ColorStateListItem;
            
            public static int[] CompoundButton;
            
            /// <summary>
            /// The com_facebook_ names are lowercase and differ in style from the other fields;
            /// references must use them exactly as written.
            /// </summary>
            public static int[] com_facebook_like_view;
            
            public static int[] com_facebook_login_view;
            
            public static int[] com_facebook_profile_picture_view;
            
            public static int[] CoordinatorLayout;
            
            public static int[] CoordinatorLayout_Layout;
            
            public static int[] CropImageView;
            
            public static int[] DefaultTimeBar;
            
            public static int[] DesignTheme;
            
            public static int[] DrawerArrowToggle;
            
            public static int[] FloatingActionButton;
            
            public static int[] FloatingActionButton_Behavior_Layout;
            
            public static int[] FlowLayout;
            
            public static int[] FontFamily;
            
            public static int[] FontFamilyFont;
            
            public static int[] ForegroundLinearLayout;
            
            public static int[] GradientColor;
            
            public static int[] GradientColorItem;
            
            public static int[] LinearLayoutCompat;
            
            public static int[] LinearLayoutCompat_Layout;
            
            public static int[] ListPopupWindow;
            
            public static int[] LoadingImageView;
            
            public static int[] MaterialButton;
            
            public static int[] MaterialCardView;
            
            public static int[] MaterialComponentsTheme;
            
            public static int[] MediaRouteButton;
            
            public static int[] MenuGroup;
            
            public static int[] MenuItem;
            
            public static int[] MenuView;
            
            public static int[] NavigationView;
            
            public static int[] PlayerControlView;
            
            public static int[] PlayerView;
            
            public static int[] PopupWindow;
            
            public static int[] PopupWindowBackgroundState;
            
            public static int[] RecycleListView;
            
            public static int[] RecyclerView;
            
            public static int[] ScrimInsetsFrameLayout;
            
            public static int[] ScrollingViewBehavior_Layout;
            
            public static int[] SearchView;
            
            public static int[] SignInButton;
            
            public static int[] Snackbar;
            
            public static int[] SnackbarLayout;
            
            public static int[] Spinner;
            
            public static int[] StateListDrawable;
            
            public static int[] StateListDrawableItem;
            
            public static int[] SwitchCompat;
            
            public static int[] TabItem;
            
            public static int[] TabLayout;
            
            public static int[] TextAppearance;
            
            public static int[] TextInputLayout;
            
            public static int[] ThemeEnforcement;
            
            public static int[] Toolbar;
            
            public static int[] View;
            
            public static int[] ViewBackgroundHelper;
            
            public static int[] ViewPagerIndicator;
            
            /// <summary>
            /// As with every field above, reading this before it is assigned gives null, and
            /// indexing it then throws NullReferenceException.
            /// </summary>
            public static int[] ViewStubCompat;
        }
    }
}
#pragma warning restore 1591
