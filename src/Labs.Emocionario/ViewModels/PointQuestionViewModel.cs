/*
 * Binding source for a two-picture question page. Its text and number come from the Question, and
 * the first two options give each picture and whether it is the right one. Fewer than two options
 * make Option2 and Opt2IsAnswer throw ArgumentOutOfRangeException, and any options after the
 * second are ignored.
 */
using System.ComponentModel;
using Labs.Emocionario.Model;

namespace Labs.Emocionario.ViewModels
{
    public class PointQuestionViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly Question _question;

        public PointQuestionViewModel(Question question)
        {
            _question = question;
        }

        public string QuestionText
        {
            get => _question.Text;
        }

        public int QuestionNumber
        {
            get => _question.QuestionNumber;
        }

        public string Option1
        {
            get => _question.Options[0].PictureRoot;
        }

        public string Option2
        {
            get => _question.Options[1].PictureRoot;
        }

        public bool Opt1IsAnswer
        {
            get => _question.Options[0].IsCorrect;
        }

        public bool Opt2IsAnswer
        {
            get => _question.Options[1].IsCorrect;
        }
    }
}
