/*
 * Pairs an integer index with an ETipoErroreScheda error type; no logic.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public class ErrTra
    {
        public int Index { get; set; }
        public ETipoErroreScheda ErrorType { get; set; }
    }
}
