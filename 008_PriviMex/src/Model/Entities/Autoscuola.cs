/*
 * Record stored in SQLite under IdAutoscuola, holding contact data, coordinates, a logo URL and a
 * chat mode. Icon and Prodotti are marked Ignore, so they exist only in memory and never reach the
 * table.
 */
using Xamarin.Forms;
using SQLite;

namespace PriviMex.Model.Entities
{
    public class Autoscuola
    {
        /// <summary>
        /// Each constant equals the name of the matching property, so callers can refer to these
        /// properties by a shared string.
        /// </summary>
        public const string NomePropertyName = "Nome";
        public const string LogoUrlPropertyName = "LogoUrl";
        public const string IconPropertyName = "Icon";
        public const string IndirizzoPropertyName = "Indirizzo";
        
        [PrimaryKey]
        public int IdAutoscuola { get; set; }
        public int Distanza { get; set; }
        public string EMail { get; set; }
        public string Nome { get; set; }
        public string Telefono { get; set; }
        public double Latitudine { get; set; }
        public double Longitudine { get; set; }
        public string Sito { get; set; }
        public string LogoUrl { get; set; }
        [Ignore]
        public ImageSource Icon { get; set; }
        public int ChatMode { get; set; }
        [Ignore]
        public int[] Prodotti { get; set; }
        public string Provincia { get; set; }
        public string Indirizzo { get; set; }
        
        /// <summary>
        /// Chat counts as enabled only when ChatMode is exactly 1, so 0, 2 or any other value gives
        /// false.
        /// </summary>
        public bool ChatEnabled()
        {
            return ChatMode == 1;
        }
    }
}
