/*
 * Shows a fixed explanation of emotions as a title and paragraph held in a view model, and reads
 * them aloud on request. A first tap on the audio button shows the playing animation, speaks the
 * title, pauses, then speaks the paragraph. A tap during reading cancels it through the shared
 * token source. The close button cancels any speech and closes the modal page.
 */
using Labs.Emocionario.ViewModels;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Labs.Emocionario.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionsExplanation : ContentPage
    {
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        CancellationToken _cancellationToken;
        /// <summary>
        /// Static, so the toggle state is shared by every instance of this page; the close handler
        /// clears it so a reopened page starts silent.
        /// </summary>
        static bool _shouldSpeak;
        public EmotionsExplanation()
        {
            InitializeComponent();

            BindingContext = new EmotionExplanationViewModel(
                "¿QUÉ SON LAS EMOCIONES?",
                "LAS EMOCIONES SON REACCIONES DE NUESTRO CUERPO ANTE ALGO QUE NOS PASA,"+
                "TODAS LAS PERSONAS SENTIMOS EMOCIONES. PODEMOS REACCIONAR CON EL CUERPO, PENSAR O SENTIR ALGO."+
                " UNA SITUACIÓN PUEDE PRODUCIR DIFERENTES EMOCIONES EN CADA PERSONA.");            
        }
        private async void Button_Clicked(object sender, System.EventArgs e)
        {
            _cancellationTokenSource.Cancel(true);
            _shouldSpeak = false;
            await Navigation.PopModalAsync();
        }

		private async void audioAnimation_Clicked(object sender, System.EventArgs e)
		{
            _shouldSpeak = !_shouldSpeak;
            if (_shouldSpeak)
            {
                // A cancelled source cannot be reused, so each reading gets a new one for the stop
                // branch and close button to cancel.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationToken = _cancellationTokenSource.Token;
                var vm = BindingContext as EmotionExplanationViewModel;
                audioAnimation.Animation = "Icon_audio_playing.json";
                audioAnimation.PlayAnimation();
                await TextToSpeech.SpeakAsync(vm.TitleText, _cancellationToken);
                // One-second pause between title and paragraph.
                await System.Threading.Tasks.Task.Delay(1000);
                // Once stopped, the rest is not read: SpeakAsync throws on a cancelled token.
                if (!_cancellationToken.IsCancellationRequested)
                {
                    await TextToSpeech.SpeakAsync(vm.ParagraphText, _cancellationToken);
                }
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
                // Cleared when reading ends on its own, so the next tap starts reading again
                // instead of stopping.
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
