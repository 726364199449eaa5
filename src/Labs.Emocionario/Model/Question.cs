/*
 * One quiz question from an emotion's JSON: its kind, text, picture and answer options, with an Id
 * and a number.
 */
using System.Collections.Generic;

namespace Labs.Emocionario.Model
{
    public class Question
    {
        public int Id { get; set; }
        public QuestionTypeEnum Type { get; set; }
        public string Text { get; set; }
        public string Picture { get; set; }
        public List<Option> Options { get; set; }
        public bool Answered { get; set; }
        public int QuestionNumber { get; set; }
    }
}
