/*
 * Data of one emotion as deserialized from its JSON: texts and pictures for its information
 * screen, its animation and background color, its tips, and its quiz questions.
 */
using System.Collections.Generic;

namespace Labs.Emocionario.Model
{
    public class Emotion
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string Characteristic1 { get; set; }
        public string Characteristic2 { get; set; }
        public string Animation { get; set; }
        public string AnimationBackground { get; set; }
        public string TipTitle { get; set; }
        public List<Tip> Tips { get; set; }
        public List<Question> Questions { get; set; }
    }
}
