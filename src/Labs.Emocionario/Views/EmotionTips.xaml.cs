/*
 * Shows the tips for one emotion and can read them aloud. The constructor binds a TipsViewModel
 * built from the emotion's tips and title. The audio button flips a static flag: when it turns on,
 * the title is spoken, then all tip descriptions joined; when it turns off, the token source
 * shared with the running call is cancelled. Back trims the navigation stack before popping.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Labs.Emocionario.Model;
using Labs.Emocionario.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionTips : ContentPage
    {
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Static, so the flag is shared by every instance of this page.
        /// </summary>
        public static bool _shouldSpeak;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        public EmotionTips(Emotion emotion)
        {
            InitializeComponent();
            BindingContext = new TipsViewModel(emotion.Tips, emotion.TipTitle);
        }

        async void Back(object sender, EventArgs e)
        {
            // With six pages, indices 5 and 4 are removed, then PopAsync pops the top of the
            // remaining four.
            for (var x = Navigation.NavigationStack.Count - 1; x > 3; x--)
            {
                Navigation.RemovePage(Navigation.NavigationStack[x]);
            }
            await Navigation.PopAsync();
        }

        async void audioAnimation_Clicked(object sender, EventArgs e)
        {
            _shouldSpeak = !_shouldSpeak;
            if (_shouldSpeak)
            {
                // A new source is made for each start, because the previous one may already be
                // cancelled.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationToken = _cancellationTokenSource.Token;
                var vm = BindingContext as TipsViewModel;
                audioAnimation.Animation = "Icon_audio_playing.json";
                audioAnimation.PlayAnimation();
                var tipTitle = "Recuerda, " + HttpUtility.HtmlDecode(vm.TipTitle).ToLower() ;
                var alternatives = "";
                foreach (Tip tip in vm.TipList)
                {
                    // Each description ends in ". ", so the tips are spoken as separate sentences.
                    alternatives += HttpUtility.HtmlDecode(tip.Description).ToLower() + ". " ;
                }
                await TextToSpeech.SpeakAsync(tipTitle, cancelToken: _cancellationToken);
                // Adds a one-second pause between the title and the tips.
                await Task.Delay(1000);
                // Once stopped, the rest is not read: SpeakAsync throws on a cancelled token.
                if (!_cancellationToken.IsCancellationRequested)
                {
                    await TextToSpeech.SpeakAsync(alternatives, cancelToken: _cancellationToken);
                }
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
                // Clears the flag after speech ends, so the next tap starts speaking again.
                _shouldSpeak = false;
            }
            else
            {
                // Cancels the token passed to SpeakAsync by the call that is still speaking.
                _cancellationTokenSource.Cancel(true);
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
            }
        }
    }
}
