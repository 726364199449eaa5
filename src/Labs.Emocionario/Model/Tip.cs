/*
 * One tip on an emotion's tips screen: a picture and its text.
 */
namespace Labs.Emocionario.Model
{
    public class Tip
    {
        public string Image { get; set; }
        public string Description { get; set; }
    }
}
