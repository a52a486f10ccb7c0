/*
 * Enumerates how a sheet ended: finished with or without correction, not started, unfinished or
 * unknown.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public enum ESheetExitType : int
    {
        FinishedAndNotCorrected = 0,
        FinishedAndCorrected = 1,
        NotStarted = 2,
        NotFinished = 3,
        Unknown = 4
    }
}
