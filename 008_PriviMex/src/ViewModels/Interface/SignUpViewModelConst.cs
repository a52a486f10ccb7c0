using PriviMex.Dependencies;
using PriviMex.Models;
using PriviMex.Services.KV;
using PriviMex.Services.Network;
using PriviMex.Services.Parser;
using PriviMex.Util;
using PriviMex.Views.Interface;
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
