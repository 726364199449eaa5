/*
 * Binding source for an explanation screen. It takes a title and a paragraph at construction and
 * exposes them read-only, so they cannot change while a page is bound to them.
 */
using System.ComponentModel;

namespace Labs.Emocionario.ViewModels
{
    public class EmotionExplanationViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly string _titleText;
        private readonly string _paragraphText;

        public EmotionExplanationViewModel(string title, string paragraph)
        {
            _titleText = title;
            _paragraphText = paragraph;
        }

        public string TitleText
        {
            get => _titleText;
        }

        public string ParagraphText
        {
            get => _paragraphText;
        }
    }
}
