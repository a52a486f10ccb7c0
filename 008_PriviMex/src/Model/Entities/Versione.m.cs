/*
 * Wraps a single version string, with no behaviour of its own.
 */
namespace PriviMex.Model.Entities
{
    public class Versione
    {
        public string Version { get; set; }
    }
}
