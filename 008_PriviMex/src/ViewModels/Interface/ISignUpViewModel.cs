/*
 * Sign-up view model contract with read-only Title and IsBusy and editable username, password and
 * registration code. The email is entered twice, and the contract ends with five Xamarin.Forms
 * commands.
 */
using Xamarin.Forms;

namespace PriviMex.ViewModels.Interface
{
    public interface ISignUpViewModel
    {
        string Title { get; }
        bool IsBusy { get; }
        string Username { get; set; }
        string Password { get; set; }
        string RegistrationCode { get; set; }
        string Email { get; set; }
        string RepeatEmail { get; set; }

        Command SignUpCommand { get; }
        Command RegisterCodeCommand { get; }
        Command CheckLoginCommand { get; }
        Command OpenScanPageCommand { get; }
        Command AlreadySignUpCommand { get; }
    }
}
