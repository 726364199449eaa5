using System;
using System.IO;
using System.Linq;
using Labs.Emocionario.Host;
using Labs.Emocionario.Model;
using Labs.Emocionario.Services;
using Labs.Emocionario.ViewModels;
using Labs.Emocionario.Views;
using Lottie.Forms;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Labs.Emocionario.Tests
{
    /// <summary>
    /// The app started as its README starts it, with what it prints and speaks kept.
    /// </summary>
    public sealed class Session : IDisposable
    {
        private readonly StringWriter _output = new StringWriter();

        public Session()
        {
            Console.SetOut(_output);
            Host = AppHost.Start();
        }

        public AppHost Host { get; }

        public string Output
        {
            get => Host.Run(() => _output.ToString());
        }

        public T WaitFor<T>() where T : Page
        {
            var page = Host.WaitFor<T>(TimeSpan.FromSeconds(10));
            Assert.True(page != null, $"{typeof(T).Name} did not come on top; {Host.TopPage.GetType().Name} is");
            return page;
        }

        public void Tap(string target)
        {
            Host.Tap(target);
        }

        public static AnimationView Animation(Page page, string name = "animationView")
        {
            return page.FindByName<AnimationView>(name);
        }

        /// <summary>
        /// Past the splash and the explanation, to the wheel.
        /// </summary>
        public MainPage StartAtWheel()
        {
            WaitFor<EmotionsExplanation>();
            Tap("Continuar");
            return WaitFor<MainPage>();
        }

        /// <summary>
        /// Spins the wheel, from the start or from the wheel on top, and waits for the emotion's
        /// information; gives the emotion's name.
        /// </summary>
        public string SpinToInformation()
        {
            var wheel = Host.TopPage as MainPage ?? StartAtWheel();
            var emotion = Animation(wheel).Animation.Replace("_roulette.json", string.Empty);
            Tap("animationView");
            WaitFor<EmotionInformation>();
            return emotion;
        }

        public static Emotion Data(string emotion)
        {
            return new QuestionService().GetEmotionData(emotion);
        }

        /// <summary>
        /// Gives the right answer to the question on top and goes on.
        /// </summary>
        public void AnswerRight()
        {
            switch (Host.TopPage.BindingContext)
            {
                case PointQuestionViewModel point:
                    Tap(point.Opt1IsAnswer ? "ImgOption1" : "ImgOption2");
                    break;
                case DragQuestionViewModel drag:
                    Tap(drag.OptionList.First(x => x.IsCorrect).Text);
                    break;
            }
            Tap("Continuar");
        }

        /// <summary>
        /// From the wheel through every question of the emotion, to its medal.
        /// </summary>
        public string PlayToMedal()
        {
            var emotion = SpinToInformation();
            Tap("Comenzar");
            while (Host.TopPage is QuestionPage)
            {
                AnswerRight();
            }
            WaitFor<ObtainedMedal>();
            return emotion;
        }

        public void Dispose()
        {
            Host.Dispose();
            Assert.Empty(Host.Errors);
        }
    }
}
