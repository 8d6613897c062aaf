// Stand-in for the part of Resource.designer.cs that Xamarin.Android's build writes from the
// support libraries' attributes: the Styleable arrays that QualaRex.Droid/src/Resource.designer.cs fills.
// It is compiled into QualaRex.Droid, beside that file.
namespace QualaRex.Droid
{
    public partial class Resource
    {
        public partial class Styleable
        {
            /// <summary>
            /// Each array starts out null here, where the build's generated code gives each one its
            /// attribute ids.
            /// </summary>
            public static int[]
                ActionBar, ActionBarLayout, ActionMenuItemView, ActionMenuView, ActionMode, ActivityChooserView,
                AlertDialog, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout, AppCompatImageView,
                AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme, BottomNavigationView,
                BottomSheetBehavior_Layout, ButtonBarLayout, CardView, CollapsingToolbarLayout,
                CollapsingToolbarLayout_Layout, ColorStateListItem, CompoundButton, CoordinatorLayout,
                CoordinatorLayout_Layout, DesignTheme, DrawerArrowToggle, FloatingActionButton,
                FloatingActionButton_Behavior_Layout, FontFamily, FontFamilyFont, ForegroundLinearLayout,
                LinearLayoutCompat, LinearLayoutCompat_Layout, ListPopupWindow, MediaRouteButton, MenuGroup,
                MenuItem, MenuView, NavigationView, PopupWindow, PopupWindowBackgroundState, RecycleListView,
                RecyclerView, ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, SnackbarLayout,
                Spinner, SwitchCompat, TabItem, TabLayout, TextAppearance, TextInputLayout, Toolbar, View,
                ViewBackgroundHelper, ViewStubCompat;
        }
    }
}
