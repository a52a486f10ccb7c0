using PriviMex.Model.Entities;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// One course in a course list: the course, its name and its icon.
    /// </summary>
    public class CourseItem
    {
        public Corso Course { get; set; }
        public string Name { get; set; }
        public FileImageSource IconPath { get; set; }
    }
}
