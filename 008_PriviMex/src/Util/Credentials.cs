/*
 * Holds login and sign-up input and validates it. Each check throws CredentialsException with a
 * user-facing Italian message at the first rule that fails, so a call that returns means the check
 * passed. UsernamePasswordValidation chains the username and password checks, and the two Empty
 * properties give a pre-check that does not throw.
 */
using PriviMex.Exceptions;
using System;
using System.Text.RegularExpressions;

namespace PriviMex.Util
{
    public class Credentials
    {
        private const int UsernameMaxLength = 12;
        private const int PasswordMaxLength = 8;
        private const string ErrorMessageUsernameLength = "L'username può essere composto al massimo da 12 caratteri";
        private const string ErrorMessagePasswordLength = "La password può essere composta al massimo da 8 caratteri";
        private const string ErrorMessagePasswordSpace = "La password non può contenere spazi";
        private const string ErrorMessageUsernameSpace = "L'username non può contenere spazi";
        private const string ErrorMessageIncorrectFields = "Campi non compilati correttamente";
        private const string ErrorMessageEmailFormat = "La mail inserita non è nel formato corretto";
        private const string ErrorMessageDifferentEmail = "La mail inserita non è uguale a quella di conferma";

        public string Username { get; set; }
        public string Password { get; set; }

        public string Mail { get; set; }

        /// <summary>
        /// True when either field is null or empty. The Mail variant on the next line also requires
        /// Mail.
        /// </summary>
        public bool UsernamePasswordEmpty => string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(Username);
        public bool UsernamePasswordMailEmpty => string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Mail);

        /// <summary>
        /// Compares a mail with given repeatMail
        /// </summary>
        /// <param name="repeatMail">given mail</param>
        public void CompareMail(string repeatMail)
        {
            // Checked first, so a missing field reports the generic message rather than a
            // mismatch.
            if (string.IsNullOrEmpty(Mail) || string.IsNullOrEmpty(repeatMail))
                throw new CredentialsException(ErrorMessageIncorrectFields);

            if (!Mail.Equals(repeatMail))
                throw new CredentialsException(ErrorMessageDifferentEmail);

        }

        /// <summary>
        /// Validate a mail format
        /// </summary>
        public void MailValidation()
        {
            // Guarded separately because Regex.Match throws on null. An empty string reaches the
            // regex, fails it and gets the same format message.
            if (Mail is null)
                throw new CredentialsException(ErrorMessageEmailFormat);

            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
            bool match = regex.Match(Mail).Success;

            if (!match)
                throw new CredentialsException(ErrorMessageEmailFormat);
        }

        public void UsernamePasswordValidation()
        {
            // Username is checked first, so when both fields are bad only the username error is
            // reported.
            UsernameValidation();
            PasswordValidation();
        }

        /// <summary>
        /// Validate a username (not null, not empty, no spaces, max 12 characters)
        /// </summary>
        public void UsernameValidation()
        {
            if (string.IsNullOrEmpty(Username))
                throw new CredentialsException(ErrorMessageIncorrectFields);

            // Length is checked before spaces, so a 13-character username that also contains a
            // space reports the length message.
            if (Username.Length > UsernameMaxLength)
                throw new CredentialsException(ErrorMessageUsernameLength);

            if (Username.Contains(" "))
                throw new CredentialsException(ErrorMessageUsernameSpace);

        }

        public void PasswordValidation()
        {
            if (string.IsNullOrEmpty(Password))
                throw new CredentialsException(ErrorMessageIncorrectFields);

            // Same order as for usernames, with an 8-character cap. "abc 1234" is exactly 8
            // characters, so it passes the length check and fails on the space.
            if (Password.Length > PasswordMaxLength)
                throw new CredentialsException(ErrorMessagePasswordLength);

            if (Password.Contains(" "))
                throw new CredentialsException(ErrorMessagePasswordSpace);

        }
    }
}
