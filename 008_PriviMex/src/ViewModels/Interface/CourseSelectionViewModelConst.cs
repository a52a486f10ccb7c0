/*
 * Holds the Courses property name as a constant, so all callers share one literal.
 */
using PriviMex.Dependencies;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels.Interface
{
    public class CourseSelectionViewModelConst
    {
        public const string CoursesPropertyName = "Courses";
    }
}
