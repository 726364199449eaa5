/*
 * Kind of question; it decides whether a PointQuestion or a DragQuestion page shows it.
 */
namespace Labs.Emocionario.Model
{
    public enum QuestionTypeEnum
    {
        Point,
        DragOption
    }
}
