/*
 * Defines a Xamarin.Forms page that shows an explanation modal the first time it appears, then
 * gets an emotion and its animation from the emotion service on each appearance; tapping plays the
 * animation, and when it finishes the page pushes a page built from the question service's data
 * for that emotion.
 */
using Labs.Emocionario.Model;
using Labs.Emocionario.Services;
using System;
using System.Threading;
using Xamarin.Forms;

namespace Labs.Emocionario.Views
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            this.emotionService = new EmotionService();
            this.questionService = new QuestionService();
        }

        /// <summary>
        /// Static, so appearances of every MainPage instance run one at a time.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        private bool _explanationShowed = false;

        private readonly IEmotionService emotionService;
        private readonly IQuestionService questionService;
        /// <summary>
        /// Starts empty; each appearance passes the current value to GetEmotion and stores the
        /// emotion it returns.
        /// </summary>
        private string emotion = string.Empty;

        protected override async void OnAppearing()
        {
            await semaphoreSlim.WaitAsync();
            // The finally block updates the emotion and animation even if the modal push throws,
            // then releases the semaphore.
            try
            {
                base.OnAppearing();
                if (!_explanationShowed)
                {
                    await Navigation.PushModalAsync(new EmotionsExplanation());
                    _explanationShowed = true;
                }
            }
            finally
            {
                (emotion, animationView.Animation) = emotionService.GetEmotion(emotion);

                semaphoreSlim.Release();
            }
        }

        private async void animationView_OnFinishedAnimation(object sender, EventArgs e)
        {
            Emotion emotionData = questionService.GetEmotionData(emotion);
            await Navigation.PushAsync(new EmotionAnimation(emotionData));
            this.animationView.IsEnabled = true;
        }

        private void animationView_Clicked(object sender, EventArgs e)
        {
            this.animationView.PlayAnimation();
            // Stays disabled until animationView_OnFinishedAnimation re-enables it after the animation finishes.
            this.animationView.IsEnabled = false;
        }
    }
}
