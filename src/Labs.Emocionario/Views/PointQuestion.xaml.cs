/*
 * Runs a two-option question page. Tapping an option image passes a boolean saying whether that
 * tap is correct, and together with the view model's Opt1IsAnswer/Opt2IsAnswer flags it decides
 * which ellipse is coloured and which option is disabled. A right answer enables Continue, whose
 * handler raises the question-answered event. A wrong one swaps Continue for a retry button that
 * restores the neutral layout. A separate toggle reads the question text aloud and can be
 * cancelled by a second tap.
 */
using Labs.Emocionario.Model;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointQuestion : QuestionPage
    {
        /// <summary>
        /// Set by the constructor, each tap and Back; Next does nothing while it is false.
        /// </summary>
        private bool answered;

        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Static, so the speaking state is shared by every PointQuestion instance rather than kept
        /// per page.
        /// </summary>
        public static bool _shouldSpeak;
        public bool GetAnswered()
        {
            return answered;
        }

        public PointQuestion(Question question)
        {
            InitializeComponent();
            BindingContext = new ViewModels.PointQuestionViewModel(question);
            // A question answered earlier starts with Continue already enabled.
            answered = question.Answered;
            Continue.IsEnabled = answered;
            ContinueShadow.IsEnabled = answered;
        }

        async void Answer(object sender, EventArgs e)
        {
            TappedEventArgs ev = e as TappedEventArgs;

            // The tap parameter is true when the tapped option is the correct one.
            answered = (bool)ev.Parameter;

            Continue.IsEnabled = answered;
            ContinueShadow.IsEnabled = answered;

            var vm = BindingContext as ViewModels.PointQuestionViewModel;

            if (vm.Opt1IsAnswer && answered)
            {
                Opt1IsRight();
            }
            else if (vm.Opt2IsAnswer && answered)
            {
                Opt2IsRight();
            }
            else if (vm.Opt1IsAnswer == false && !answered)
            {
                Opt1IsWrong();
            }
            else
            {
                Opt2IsWrong();
            }

            await Task.CompletedTask;
        }

        async void Next(object sender, EventArgs e)
        {
            if (!answered)
            {
                return;
            }

            QuestionAnsweredHandler(EventArgs.Empty);
        }

        async void Back(object sender, EventArgs e)
        {
            answered = false;

            await Navigation.PopAsync();
        }

        /// <summary>
        /// The answered flag is left false, so Continue stays disabled until a correct tap.
        /// </summary>
        void Reintentar_Clicked(object sender, EventArgs e)
        {
            ContinueShadow.IsVisible = true;
            Continue.IsVisible = true;
            ReintentarButton.IsVisible = false;
            ReintentarShadow.IsVisible = false;

            Ellipse1.Stroke = Brush.LightGray;
            Ellipse2.Stroke = Brush.LightGray;
            Ellipse1.StrokeThickness = 4;
            Ellipse2.StrokeThickness = 4;

            ImgOption1.IsEnabled = true;
            ImgOption2.IsEnabled = true;
        }

        void Opt1IsRight()
        {
            ContinueShadow.IsEnabled = true;
            Continue.IsEnabled = true;

            Ellipse1.Stroke = Brush.LightSeaGreen;
            Ellipse1.StrokeThickness = 4;
            ImgOption2.IsEnabled = false;

        }

        void Opt2IsRight()
        {
            ContinueShadow.IsEnabled = true;
            Continue.IsEnabled = true;

            Ellipse2.Stroke = Brush.LightSeaGreen;
            Ellipse2.StrokeThickness = 4;
            ImgOption1.IsEnabled = false;
        }

        void Opt1IsWrong()
        {
            ContinueShadow.IsEnabled = false;
            Continue.IsEnabled = false;

            Ellipse1.Stroke = Brush.DimGray;
            Ellipse1.StrokeThickness = 4;

            ContinueShadow.IsVisible = false;
            Continue.IsVisible = false;
            ReintentarButton.IsVisible = true;
            ReintentarShadow.IsVisible = true;
            ImgOption2.IsEnabled = false;

        }

        void Opt2IsWrong()
        {
            ContinueShadow.IsEnabled = false;
            Continue.IsEnabled = false;

            Ellipse2.Stroke = Brush.DimGray;
            Ellipse2.StrokeThickness = 4;

            ContinueShadow.IsVisible = false;
            Continue.IsVisible = false;
            ReintentarButton.IsVisible = true;
            ReintentarShadow.IsVisible = true;
            ImgOption1.IsEnabled = false;
        }

        private async void audioAnimation_Clicked(object sender, EventArgs e)
        {
			// Each tap flips the flag: true starts speaking, false cancels the speech started by
			// the earlier tap.
			_shouldSpeak = !_shouldSpeak;
            if (_shouldSpeak)
            {
                // A new source is made for each start, because a cancelled source cannot be reset.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationToken = _cancellationTokenSource.Token;

                var vm = BindingContext as ViewModels.PointQuestionViewModel;

                audioAnimation.Animation = "Icon_audio_playing.json";
                audioAnimation.PlayAnimation();

                // The question text is HTML-decoded and lowercased before speaking; the await
                // resumes when speech ends.
                await TextToSpeech.SpeakAsync(HttpUtility.HtmlDecode(vm.QuestionText).ToLower(), _cancellationToken);

                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
                // Cleared so that the next tap starts speaking again instead of cancelling.
                _shouldSpeak = false;
            }
            else
            {
                _cancellationTokenSource.Cancel(true);
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
            }
        }
    }
}
