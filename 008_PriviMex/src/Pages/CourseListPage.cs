/*
 * Shows the courses of an ICourseSelectionViewModel as centred cards and opens the group list of
 * the tapped course. The view model also receives this page's Navigation.
 */
using System;
using Xamarin.Forms;
using PriviMex.ViewModels;
using Xamarin.Forms.Xaml;
using PriviMex.Views;
using PriviMex.ViewModels.Interface;

namespace PriviMex.Pages
{
    public class CourseListPage : BasePage
    {
        private ICourseSelectionViewModel ViewModel => BindingContext as ICourseSelectionViewModel;

        public CourseListPage(ICourseSelectionViewModel viewModel)
        {
            // The constructor expects a view model that is also a BaseViewModel, since it is cast
            // to set Navigation.
            BindingContext = viewModel;
            (viewModel as BaseViewModel).Navigation = Navigation;
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");


            var content = new StackLayout
            {
                Padding = new Thickness(3,0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            content.Children.Add(MakeLayoutView());
            Content = content;
        }

        View MakeLayoutView()
        {
            // The page background is set here along with the list's own WhiteSmoke background.
            BackgroundColor = Color.WhiteSmoke;
            SUnevenCollectionView coursesListView = new SUnevenCollectionView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 8
                },
                SelectionMode = SelectionMode.Single,
                BackgroundColor = Color.WhiteSmoke,
                ItemTemplate = MakeCourseItemDataTemplate()
            };
            // Courses is bound, so the list follows changes to the view model's Courses property.
            coursesListView.SetBinding(SUnevenCollectionView.ItemsSourceProperty, "Courses");
            coursesListView.SelectionChanged += (sender, args) =>
            {
                if (args.CurrentSelection == null || args.CurrentSelection.Count == 0)
                    return;
                
                // Unlike the books page, the selected CourseItem goes directly to
                // OpenGroupListCommand as its parameter.
                ViewModel.OpenGroupListCommand.Execute((CourseItem)args.CurrentSelection[0]);

                // The selection is reset so the same course can be opened again; the empty
                // selection this raises is ignored by the check above.
                coursesListView.SelectedItem = null;
            };

            return coursesListView;
        }

        private DataTemplate MakeCourseItemDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var card = new SListViewCardCentered();
                card.SetBinding(SListViewCardCentered.TextProperty, "Name");
                card.SetBinding(SListViewCardCentered.IconPathProperty, "IconPath");
                return card;
            });
        }
    }
}
