/*
 * Turns a scanned code into session data. A leading "aula" or "login" sets the kind of code. The
 * text between that prefix and the first '-' becomes a VersioneAulaInterattiva, and the text from
 * the '-' onward becomes IdSessione. The string constructor handles "aula" codes and
 * FromAuthenticationQR handles "login" codes; IsValid then checks either result.
 */
using System;

namespace PriviMex.RealtimeDatabase
{
    public class CodiceSessione
    {
        public VersioneAulaInterattiva VersioneAula;

        private const string aula = "aula";
        private const string login = "login";

        public bool IsAula { get; }

        public bool IsAuthentication { get; internal set; }
        

        public string IdSessione { get; internal set; }

        public CodiceSessione()
        {

        }

        public CodiceSessione(string codice)
        {
            IdSessione = string.Empty;
            VersioneAula = new VersioneAulaInterattiva();

            int prefix = aula.Length;
            IsAula = codice.StartsWith(aula);
            if (IsAula)
            {
                int separator = codice.IndexOf("-");
                if (separator != -1)
                {
                    // Example: for "aula1.2-…", prefix is 4 and the '-' sits at index 7, so
                    // Substring(4, 3) is "1.2", giving major 1 and minor 2. For "aula-…" the
                    // length is 0 and the version stays 0.0.
                    VersioneAula = new VersioneAulaInterattiva(codice.Substring(prefix, separator - prefix));
                    IdSessione = codice.Substring(separator);
                }
            }
        }

        public static CodiceSessione FromAuthenticationQR(string codice)
        {
            var codiceSessione = new CodiceSessione();
            codiceSessione.IdSessione = string.Empty;
            codiceSessione.VersioneAula = new VersioneAulaInterattiva();

            int prefix = login.Length;
            
            // IsAula has no setter, so a login code always leaves it false. A code with neither
            // prefix keeps an empty IdSessione and version 0.0.
            codiceSessione.IsAuthentication = codice.StartsWith(login);
            if (codiceSessione.IsAuthentication)
            {
                int separator = codice.IndexOf("-");
                if (separator != -1)
                {
                    codiceSessione.VersioneAula = new VersioneAulaInterattiva(codice.Substring(prefix, separator - prefix));
                    codiceSessione.IdSessione = codice.Substring(separator);
                }
            }

            return codiceSessione;
        }

        public bool IsValid()
        {
            // The && short-circuits, so IdSessione is only read when one of the flags is true.
            return (IsAula || IsAuthentication) && IdSessione.Length == 20;
        }
    }
}
