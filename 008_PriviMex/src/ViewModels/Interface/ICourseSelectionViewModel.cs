/*
 * View model contract that exposes a single Xamarin.Forms Command, OpenGroupListCommand.
 */
using Xamarin.Forms;

namespace PriviMex.ViewModels.Interface
{
    public interface ICourseSelectionViewModel
    {
        Command OpenGroupListCommand { get; }
    }
}
