/*
 * Identifiers for book menu items. Values are explicit and not contiguous, so the numbers
 * themselves matter: SCHOOL_QUIZ is negative, and EXIT_DEMO stands apart at 99.
 */
namespace PriviMex.Enum
{
    public enum EBookItem
    {
        SCHOOL_QUIZ = -1,
        ARGOMENTO = 0,
        FACSIMILE = 1,
        DIFFICILI = 2,
        REVISION = 44,
        BOOKEXTRA = 50,
        STATISTICS = 51,
        SCHOOL = 52,
        MEDIA = 53,
        QUIZ = 54,
        AULA = 55,
        AGENDA = 56,
        DEMO_CONTACT = 57,
        UNLOCK = 58,
        AUTENTICAZIONE = 59,
        DRAVOFEN_QR = 60,
        EXIT_DEMO = 99
    }
}
