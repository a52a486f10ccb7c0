/*
 * Keeps the sign-up property names as string constants: username, password, registration code,
 * email and repeated email. Code that refers to them shares one spelling.
 */
using PriviMex.Dependencies;
using PriviMex.Util;
using Xamarin.Forms;


namespace PriviMex.ViewModels.Interface
{	
	public class SignUpViewModelConst
	{
		public const string UsernamePropertyName = "Username";
		public const string PasswordPropertyName = "Password";
        public const string RegistrationCodePropertyName = "RegistrationCode";
        public const string EmailPropertyName = "Email";
        public const string RepeatEmailPropertyName = "RepeatEmail";
    }
}
