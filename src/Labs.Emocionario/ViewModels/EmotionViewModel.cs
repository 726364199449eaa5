/*
 * Keeps an emotion name and a background value for binding, and builds addresses of embedded
 * animation files in the Labs.Emocionario assembly from that name.
 */
using System.ComponentModel;

namespace Labs.Emocionario.ViewModels
{
	public class EmotionViewModel : INotifyPropertyChanged

	{
		public event PropertyChangedEventHandler PropertyChanged;

        private string _emotion;
        private readonly string _animationBackground;

        public EmotionViewModel(string emotion, string animationBackground)
        {

            _emotion = emotion;
            _animationBackground = animationBackground;

        }


        public string Emotion
        {
            get => "resource://" + _emotion + ".json?assembly=Labs.Emocionario";
            set => _emotion = value;
        }

        public string Medal
        {
            get => "resource://" + _emotion + "_medal.json?assembly=Labs.Emocionario";
        }

        public string EmotionBackground
        {
            get => _animationBackground;

        }
    }
}
