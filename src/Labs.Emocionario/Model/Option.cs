/*
 * One answer of a question: its text, its picture and whether it is right.
 */
namespace Labs.Emocionario.Model
{
    public class Option
    {
        public string Text { get; set; }
        public string PictureRoot { get; set; }
        public bool IsCorrect { get; set; }
    }
}
