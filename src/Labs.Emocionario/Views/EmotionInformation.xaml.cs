/*
 * Shows an emotion's details, reads its name and description aloud on request, and runs a quiz
 * over up to ten of its questions. Jugar_Clicked cancels any speech, loads the questions into a
 * pending stack, then opens a page for the top question and waits for it to report a result. A
 * true result moves that question to the answered stack, and a false result moves the last
 * answered one back. Once the pending stack is empty, a medal page is pushed. The token source is
 * shared between the audio toggle and the quiz start.
 */
using Labs.Emocionario.Model;
using Labs.Emocionario.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionInformation : ContentPage
    {
        /// <summary>
        /// Static, so the speaking state is shared by every instance of this page.
        /// </summary>
        public static bool _shouldSpeak = false;
        /// <summary>
        /// Cancelled when the quiz starts or speech is toggled off, and replaced each time speech
        /// starts.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        CancellationToken _cancellationToken;
        Emotion _emotion;

        public EmotionInformation(Emotion emotion)
        {
            InitializeComponent();
            _emotion = emotion;
            BindingContext = new EmotionInformationViewModel(_emotion);
        }

        Stack<Question> pendingQuestions = new Stack<Question>();
        Stack<Question> answeredQuestions = new Stack<Question>();


        async void Jugar_Clicked(object sender, EventArgs e)
        {
            _cancellationTokenSource.Cancel(true);
            SetQuestions();
            do
            {
                // A false result steps back one question; with nothing answered yet, the quiz ends
                // without a medal.
                if (await openQuestion())
                {
                    var x = pendingQuestions.Pop();
                    x.Answered = true;
                    answeredQuestions.Push(x);
                }
                else if (answeredQuestions.Any())
                {
                    pendingQuestions.Push(answeredQuestions.Pop());
                }
                else
                {
                    return;
                }
            } while (pendingQuestions.Any());

            await Navigation.PushAsync(new ObtainedMedal(_emotion));
        }

        async Task<bool> openQuestion()
        {
            QuestionPage newPage;
            TaskCompletionSource<bool> waitForClosing = new TaskCompletionSource<bool>();
            var question = pendingQuestions.Peek();
            // One-based position in the quiz: with 3 answered, the next question shows 4.
            question.QuestionNumber = answeredQuestions.Count + 1;

            switch (question.Type)
            {
                case QuestionTypeEnum.Point:
                    newPage = new PointQuestion(question);
                    // Completing the task resumes openQuestion, and through it the loop in
                    // Jugar_Clicked.
                    newPage.QuestionAnswered += (sender, e) => waitForClosing.SetResult(((PointQuestion)newPage).GetAnswered());
                    break;
                case QuestionTypeEnum.DragOption:
                    newPage = new DragQuestion(question);
                    newPage.QuestionAnswered += (sender, e) => waitForClosing.SetResult(((DragQuestion)newPage).GetAnswered());

                    break;
                default:
                    throw new NotImplementedException($"There is no implementation for the provided Type {question.Type}");
            }

            await Navigation.PushAsync(newPage);
            return await waitForClosing.Task;
        }

        private void SetQuestions()
        {
            pendingQuestions.Clear();
            answeredQuestions.Clear();
            // Highest Ids are pushed first, so the lowest of the ten ends on top and is asked
            // first: Ids 1 to 12 keep 12 down to 3, and 3 is asked first.
            _emotion.Questions.OrderByDescending(x => x.Id).Take(10).ToList().ForEach(x => pendingQuestions.Push(x));
        }

        void Atras_Clicked(object sender, EventArgs e)
        {
            // Walks from the top down so removals don't shift indexes still to be visited, keeping
            // the first four pages.
            for (int x = Navigation.NavigationStack.Count - 1; x > 3; x--)
            {
                Navigation.RemovePage(Navigation.NavigationStack[x]);
            }

            Navigation.PopAsync();
        }

        async void audioAnimation_Clicked(object sender, EventArgs e)
        {
            _shouldSpeak = !_shouldSpeak;

            if (_shouldSpeak)
            {
                // A fresh source is needed because the previous one may already be cancelled.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationToken = _cancellationTokenSource.Token;
                var vm = BindingContext as EmotionInformationViewModel;
                audioAnimation.Animation = "Icon_audio_playing.json";
                audioAnimation.PlayAnimation();
                await TextToSpeech.SpeakAsync(vm.EmotionName, _cancellationToken);
                // Leaves a one-second pause between the name and the description.
                await Task.Delay(1000);
                // Once stopped, the rest is not read: SpeakAsync throws on a cancelled token.
                if (!_cancellationToken.IsCancellationRequested)
                {
                    await TextToSpeech.SpeakAsync(vm.PlainEmotionDescription, _cancellationToken);
                }
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
                // Resets the toggle so the next tap starts speaking again.
                _shouldSpeak = false;
            }
            else
            {
                // Cancelling ends the pending speech, so the icon is reset here instead.
                _cancellationTokenSource.Cancel(true);
                audioAnimation.StopAnimation();
                audioAnimation.Animation = "Icon_audio.json";
            }
                
        }
    }
}
