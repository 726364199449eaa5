/*
 * Plays an emotion's animation on a page bound to a view model built from its animation and
 * background, then pushes that emotion's information page when the animation finishes.
 */
using System;
using Labs.Emocionario.Model;
using Labs.Emocionario.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionAnimation : ContentPage
    {
        /// <summary>
        /// Kept so the finish handler can pass the same emotion on.
        /// </summary>
        Emotion _emotion;

        public EmotionAnimation(Emotion emotion)
        {
            InitializeComponent();

            _emotion = emotion;

            BindingContext = new EmotionViewModel(_emotion.Animation, _emotion.AnimationBackground);
        }

        private async void animationView_OnFinishedAnimation(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new EmotionInformation(_emotion));
        }
    }
}
