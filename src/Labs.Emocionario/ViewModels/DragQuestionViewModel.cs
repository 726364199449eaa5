/*
 * Binding source for a drag-option question page. The question's text, number and picture are read
 * straight from the wrapped Question on each access. The options are built once, in the
 * constructor, as an ObservableCollection that a list view can follow.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Labs.Emocionario.Model;

namespace Labs.Emocionario.ViewModels
{
    public class DragQuestionViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly Question _question;
        private readonly ObservableCollection<Option> _optionList;

        public DragQuestionViewModel(Question question)
        {
            _question = question;
            // This copies the options. Adding to or removing from OptionList leaves
            // question.Options as it was, and a null Options throws ArgumentNullException here.
            _optionList = new ObservableCollection<Option>(question.Options);
        }

        public string QuestionText
        {
            get => _question.Text;
        }

        public int QuestionNumber
        {
            get => _question.QuestionNumber;
        }

        public string Picture
        {
            get => _question.Picture;
        }

        public ObservableCollection<Option> OptionList
        {
            get => _optionList;
        }
    }
}
