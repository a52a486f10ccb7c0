/*
 * Keeps three progress flags for a sheet: started, corrected and finished. All three are false on
 * construction and can be set in any combination.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public class SheetStatus
    {
        public bool Started { get; set; }

        public bool Corrected { get; set; }

        public bool Finished { get; set; }

        public SheetStatus()
        {
            Started = false;
            Finished = false;
            Corrected = false;
        }
    }
}
