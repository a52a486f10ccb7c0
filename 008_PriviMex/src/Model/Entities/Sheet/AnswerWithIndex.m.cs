/*
 * Pairs an ERisposta answer value with its EIndexRisposta position.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public class AnswerWithIndex
    {
        public EIndexRisposta Index { get; set; }
        public ERisposta Answer { get; set; }
    }
}
