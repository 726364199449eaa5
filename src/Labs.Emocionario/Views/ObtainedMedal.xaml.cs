/*
 * Displays an earned medal by binding the page to a view model built from the emotion's animation
 * and background, then opens that emotion's tips page once the animation reports it has finished.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Labs.Emocionario.ViewModels;
using Labs.Emocionario.Model;

namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObtainedMedal : ContentPage
    {   
        /// <summary>
        /// Kept so the finish handler can pass the same emotion on to the tips page.
        /// </summary>
        private Emotion _emotion;
        public ObtainedMedal(Emotion emotion)
        {
            InitializeComponent();
            _emotion = emotion;
            this.BindingContext = new EmotionViewModel(emotion.Animation, emotion.AnimationBackground);
        }

        private async void animationView_OnFinishedAnimation(object sender, System.EventArgs e)
        {
            // Pushes onto the navigation stack, so going back returns to this page.
            await Navigation.PushAsync(new EmotionTips(_emotion));
        }
    }
}
