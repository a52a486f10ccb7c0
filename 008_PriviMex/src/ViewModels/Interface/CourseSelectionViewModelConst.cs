using PriviMex.Dependencies;
using PriviMex.Models;
using PriviMex.Services.KV;
using PriviMex.Services.Network;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels.Interface
{
    public class CourseSelectionViewModelConst
    {
        public const string CoursesPropertyName = "Courses";
    }
}
