/*
 * Binding source for an emotion's information screen. Each property reads straight from the
 * wrapped Emotion when bound, and PlainEmotionDescription derives text fit for speech from the
 * HTML description.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Web;
using Labs.Emocionario.Model;

namespace Labs.Emocionario.ViewModels
{
    public class EmotionInformationViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly Emotion _emotion;

        public EmotionInformationViewModel(Emotion emotion)
        {
            _emotion = emotion;
        }

        public string EmotionName
        {
            get => _emotion.Name;
        }

        public string EmotionDescription
        {
            get => _emotion.Description;
        }

        /// <summary>
        /// The description without its HTML tags and with its entities decoded, for speech.
        /// </summary>
        public string PlainEmotionDescription
        {
            // Tags are stripped before entities are decoded, so an encoded &lt;b&gt; survives as
            // the text "<b>". For example, "<b>Ira</b> &amp; enojo" becomes "Ira & enojo". A null
            // Description makes Regex.Replace throw.
            get => HttpUtility.HtmlDecode(Regex.Replace(_emotion.Description, "<[^>]*>", string.Empty));
        }

        public string ImageDescription
        {
            get => _emotion.Image;
        }

        public string Characteristic1
        {
            get => _emotion.Characteristic1;
        }

        public string Characteristic2
        {
            get => _emotion.Characteristic2;
        }
    }
}
