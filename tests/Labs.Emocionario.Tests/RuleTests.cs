/*
 * Checks with xUnit the rules that the app's services and quiz flow rest on, calling
 * QuestionService and EmotionService directly and driving pages through a Session. Preferences is
 * shared state that the first test writes before asking for an update. The quiz test puts its own
 * questions into the emotion data before pushing the information page.
 */
using System.Collections.Generic;
using System.Linq;
using Labs.Emocionario.Model;
using Labs.Emocionario.Services;
using Labs.Emocionario.ViewModels;
using Labs.Emocionario.Views;
using Xamarin.Essentials;
using Xunit;

namespace Labs.Emocionario.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void UpdatePreference_IsTrueOnlyWhenTheStoredTextIsNotTheFile()
        {
            var service = new QuestionService();
            // Storing the file's own text means no update is due, while storing another file's
            // text must report one.
            Preferences.Set("Fear", service.GetFromFile("Fear"));
            Assert.False(service.UpdatePreference("Fear"));
            Preferences.Set("Fear", service.GetFromFile("Joy"));
            Assert.True(service.UpdatePreference("Fear"));
        }

        [Fact]
        public void GetEmotion_GivesAnotherEmotionWithItsWheel()
        {
            var service = new EmotionService();
            var seen = new HashSet<string>();
            // An empty start lets any emotion come first.
            var emotion = string.Empty;
            // Two hundred draws make it very unlikely that any of the six emotions never turns up.
            for (var i = 0; i < 200; i++)
            {
                var (next, animation) = service.GetEmotion(emotion);
                Assert.NotEqual(emotion, next);
                Assert.Equal(next + "_roulette.json", animation);
                seen.Add(next);
                emotion = next;
            }
            Assert.Equal(new[] { "Anger", "Disgust", "Fear", "Joy", "Sadness", "Surprise" }, seen.OrderBy(x => x));
        }

        [Fact]
        public void Quiz_AsksTheTenHighestIdsLowestFirst()
        {
            // Ids run 12 down to 1, so the quiz must order them itself, and option a is always the
            // right one.
            var questions = Enumerable.Range(1, 12).Reverse().Select(id => new Question
            {
                Id = id,
                Type = QuestionTypeEnum.Point,
                Text = id.ToString(),
                Options = new List<Option> { new Option { PictureRoot = "a.png", IsCorrect = true }, new Option { PictureRoot = "b.png" } },
            }).ToList();
            using (var session = new Session())
            {
                var wheel = session.StartAtWheel();
                var emotion = Session.Data("Joy");
                emotion.Questions = questions;
                // The page is pushed through Host.Run with the edited data, so the quiz reads
                // these twelve questions.
                session.Host.Run(() => wheel.Navigation.PushAsync(new EmotionInformation(emotion)));
                session.Tap("Comenzar");
                var asked = new List<string>();
                while (session.Host.TopPage.BindingContext is PointQuestionViewModel vm)
                {
                    Assert.Equal(asked.Count + 1, vm.QuestionNumber);
                    asked.Add(vm.QuestionText);
                    session.AnswerRight();
                }
                // The ten highest of 1 to 12 are 3 to 12, asked ascending.
                Assert.Equal(Enumerable.Range(3, 10).Select(x => x.ToString()), asked);
                Assert.IsType<ObtainedMedal>(session.Host.TopPage);
            }
        }
    }
}
