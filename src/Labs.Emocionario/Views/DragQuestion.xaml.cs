/*
 * Shows a question whose option buttons each carry a bool CommandParameter marking the right
 * answer. Answer locks the options and shows either Continue or a retry button. Reintentar_Clicked
 * reopens the options and resets the button that Answer stored. Next raises the answered event
 * only after a right pick. A toggle reads the question and its options aloud, and the static flag
 * and the cancellation source let a second tap stop the reading.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lottie.Forms;
using Labs.Emocionario.Model;
using Labs.Emocionario.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DragQuestion : QuestionPage
    {
        CancellationToken _cancellationToken;
        /// <summary>
        /// Static, so it is shared by every DragQuestion page, and it is true while a reading is
        /// running.
        /// </summary>
        public static bool _shouldSpeak = false;
        bool answered;
        Button buttonPressed;
        public bool GetAnswered()
        {
            return answered;
        }

        /// <summary>
        /// Replaced each time a reading starts, so Cancel always stops the most recent reading.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public DragQuestion(Question question)
        {
            InitializeComponent();
            BindingContext = new DragQuestionViewModel(question);
            // A question answered earlier starts with Continue enabled.
            answered = question.Answered;
            Continue.IsEnabled = answered;
            ContinueShadow.IsEnabled = answered;
        }


        async void Answer(object sender, EventArgs e)
        {
            buttonPressed = (Button)sender;
            // The cast requires a boxed bool parameter; true means the chosen option is right.
            answered = (bool)buttonPressed.CommandParameter;
            buttonPressed.BorderColor = answered ? Color.LightSeaGreen : Color.DimGray;
            buttonPressed.BorderWidth = 2;
            Continue.IsEnabled = answered;
            ContinueShadow.IsEnabled = answered;
            ContinueShadow.IsVisible = answered;
            Continue.IsVisible = answered;
            ReintentarButton.IsVisible = !answered;
            ReintentarShadow.IsVisible = !answered;
            // Stays disabled until Reintentar_Clicked, so only one pick counts per attempt.
            OptionsView.IsEnabled = false;
            await Task.CompletedTask;
        }
        async void Next(object sender, EventArgs e)
        {
            if (!answered) return;
            QuestionAnsweredHandler(EventArgs.Empty);

        }
        async void Back(object sender, EventArgs e)
        {
            answered = false;
            await Navigation.PopAsync();
        }
        void Reintentar_Clicked(object sender, EventArgs e)
        {
            ContinueShadow.IsVisible = true;
            Continue.IsVisible = true;
            ReintentarButton.IsVisible = false;
            ReintentarShadow.IsVisible = false;
            // Clears the green or gray border that Answer drew on the chosen button.
            buttonPressed.BorderColor = Color.LightGray;
            buttonPressed.BorderWidth = 2;
            OptionsView.IsEnabled = true;
        }

         async void audioAnimation_Clicked(object sender, EventArgs e)
        {
            _shouldSpeak = !_shouldSpeak;
            if (_shouldSpeak)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationToken = _cancellationTokenSource.Token;
                DragQuestionViewModel vm = BindingContext as DragQuestionViewModel;
                audioAnimation.Animation = "Icon_audio_playing.json";
                audioAnimation.PlayAnimation();

                // HTML entities are decoded before speaking, so "&amp;" is read as "&".
                string question = System.Web.HttpUtility.HtmlDecode(vm.QuestionText).ToLower();
                string options = "";
                foreach(Option o in vm.OptionList)
                {
                    // Options "Sí" and "No" become "sí. no. ", and the periods give pauses between
                    // them.
                    options = options + System.Web.HttpUtility.HtmlDecode(o.Text).ToLower() + ". ";
                }
                await TextToSpeech.SpeakAsync(question, _cancellationToken);
                // A one-second gap separates the question from the options.
                await Task.Delay(1000);
                // Once stopped, the rest is not read: SpeakAsync throws on a cancelled token.
                if (!_cancellationToken.IsCancellationRequested)
                {
                    await TextToSpeech.SpeakAsync(options, _cancellationToken);
                }
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
                // Resets the toggle so the next tap starts a new reading.
                _shouldSpeak = false;
            }
            else
            {
                // Cancels the token passed to SpeakAsync.
                _cancellationTokenSource.Cancel(throwOnFirstException: true);
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
            }
        }
    }
}
