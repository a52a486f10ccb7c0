/*
 * Holds comment text together with an integer CommentImage value; no logic.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public class QuestionAnnotator
    {
        public string CommentText { get; set; }
        public int CommentImage { get; set; }
    }
}
