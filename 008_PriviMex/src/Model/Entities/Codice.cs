/*
 * Code record stored by IdCodice, with counters for topic and fac-simile sheets and an in-memory
 * Listato. It exposes the active language as a cast to ELingua and treats sheet repetition as on
 * when Ripete is above zero. A static switch maps a kid number to an icon. A static length check
 * throws RegistrationCodeException with a user-facing message.
 */
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;
using PriviMex.Exceptions;
using PriviMex.Services;

namespace PriviMex.Model.Entities
{
    public class Codice
    {
        /// <summary>
        /// The accepted code length is 13 to 15 characters inclusive, and ValidateCode enforces it.
        /// </summary>
        public const int MinRegistrationCodeStringLength = 13;
        public const int MaxRegistrationCodeStringLength = 15;

        public const string StringaCodicePropertyName = "StringaCodice";
        public const string NomeCdPropertyName = "NomeCd";
        public const string IconPropertyName = "Icon";

        [PrimaryKey]
        public int IdCodice { get; set; }
        public int IdCandidato { get; set; }
        public int IdListato { get; set; }
        public string StringaCodice { get; set; }
        public string NomeCd { get; set; }
        [Ignore]
        public string Icon { get; set; }
        public int MaxLibere { get; set; }
        public int Ripete { get; set; }
        public string SchedeMask { get; set; }
        public int IdLinguaAttiva { get; set; }
        public int TopicsErrorCount { get; set; }
        public int TopicsSheetCount { get; set; }
        public int FacSimileSheetCount { get; set; }
        public int FacSimileErrorCount { get; set; }
        [Ignore]
        public Listato Listato { get; set; }

        public ELingua GetActiveLanguage()
        {
            // No range check is made, so any stored IdLinguaAttiva is cast, even one with no named
            // ELingua member.
            return (ELingua)IdLinguaAttiva;
        }

        public int GetKid()
        {
            // Throws NullReferenceException if Listato has not been assigned first.
            return Listato.Kid;
        }

        public bool SheetRepetitionEnabled()
        {
            return Ripete > 0;
        }

        /// <summary>
        /// Several kids share one icon; for example, 0, 1 and 10 all give ic_am.png. Kid 7, kid 14
        /// and any other unlisted value fall through to the no-data image source.
        /// </summary>
        public static FileImageSource GetIconByKid(int kid)
        {
            switch (kid)
            {
                case 0:
                case 1:
                case 10:
                    return MediaService.ResolveOSImagePath("ic_am.png");
                case 2:
                    return MediaService.ResolveOSImagePath("ic_adr.png");
                case 3:
                    return MediaService.ResolveOSImagePath("ic_apc.png");
                case 4:
                case 5:
                    return MediaService.ResolveOSImagePath("ic_nau.png");
                case 6:
                case 11:
                    return MediaService.ResolveOSImagePath("ic_ab.png");
                case 8:
                case 13:
                    return MediaService.ResolveOSImagePath("ic_cqc.png");
                case 9:
                case 12:
                    return MediaService.ResolveOSImagePath("ic_sup.png");
                case 15:
                    return MediaService.ResolveOSImagePath("ic_kb.png");
                default:
                    return Media.SDravofenVGA.GetOnDeviceNoDataImageSource();
            }
        }
        

        public int GetTotalTopicsSheetDoneCount()
        {
            return TopicsSheetCount;
        }

        /// <summary>
        /// Checks run in order: null or empty first, then too short, then too long. For example, a
        /// 12-character string throws the too-short message, while 13, 14 or 15 characters pass and
        /// the method returns without effect.
        /// </summary>
        public static void ValidateCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                throw new RegistrationCodeException("Inserisci un codice valido");
            }
            if (code.Length < MinRegistrationCodeStringLength)
            {
                throw new RegistrationCodeException("Il codice inserito è troppo corto");
            }
            if (code.Length > MaxRegistrationCodeStringLength)
            {
                throw new RegistrationCodeException("Il codice inserito è troppo lungo");
            }
        }
    }
}
