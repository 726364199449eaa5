/*
 * End-to-end tests that run the whole app in the headless host, one session per test. Each test
 * taps views by x:Name or button text, waits for page types to come on top, and checks the page
 * models and the text in session.Output. That text holds the host's "== Page" lines and what the
 * stubs write. Expected values come from the chosen emotion's data through Session.Data, so each
 * test holds whichever emotion the wheel picks. Animations and speech end on timers, so some steps
 * poll or sleep.
 */
using System;
using System.Linq;
using System.Threading;
using Labs.Emocionario.Model;
using Labs.Emocionario.Services;
using Labs.Emocionario.ViewModels;
using Labs.Emocionario.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xunit;

namespace Labs.Emocionario.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md, each through the app as the host starts it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The same six names EmotionService picks from. A wheel animation name with
        /// "_roulette.json" removed must be one of them.
        /// </summary>
        private static readonly string[] _emotions = { "Anger", "Disgust", "Fear", "Joy", "Sadness", "Surprise" };

        [Fact]
        public void Start_StoresEachEmotionFromItsFile()
        {
            // Seeds a stale value. Since "{}" differs from the Joy file, the asserts below require
            // starting the app to replace it with the file's text.
            Preferences.Set("Joy", "{}");
            using (new Session())
            {
                var service = new QuestionService();
                foreach (var emotion in _emotions)
                {
                    Assert.Equal(service.GetFromFile(emotion), Preferences.Get(emotion, null));
                    // Once the stored text equals the file's, UpdatePreference reports nothing to
                    // update.
                    Assert.False(service.UpdatePreference(emotion));
                }
                // GetEmotionData parses the stored copy, so this also proves "{}" was replaced,
                // because "{}" would give a null Name.
                Assert.Equal("Alegría", service.GetEmotionData("Joy").Name);
            }
        }

        [Fact]
        public void Splash_ShowsBothSplashesThenTheWheel()
        {
            using (var session = new Session())
            {
                // The first splash is already on top here, because Start waits until the main loop
                // is idle.
                Assert.IsType<FirstSplashPage>(session.Host.TopPage);
                session.WaitFor<SecondSplashPage>();
                session.WaitFor<EmotionsExplanation>();
                // Keeps the host's "== Name" lines, written in order as each page comes on top.
                // MainPage comes on top before the explanation opens over it.
                var pages = session.Output.Split('\n').Where(x => x.StartsWith("== ")).Select(x => x.Trim());
                Assert.Equal(new[] { "== FirstSplashPage", "== SecondSplashPage", "== MainPage", "== EmotionsExplanation" }, pages);
                session.Tap("Continuar");
                var main = session.WaitFor<MainPage>();
                // Pops the wheel to check what lies beneath it on the navigation stack.
                session.Host.Run(() => main.Navigation.PopAsync());
                Thread.Sleep(3500);
                // After 3.5 s the second splash must still be on top, so coming back to it does
                // not move on to the wheel again within that time.
                Assert.IsType<SecondSplashPage>(session.Host.TopPage);
            }
        }

        [Fact]
        public void Explanation_OpensOverTheWheelAndContinuarClosesIt()
        {
            using (var session = new Session())
            {
                session.WaitFor<EmotionsExplanation>();
                Assert.Contains("¿QUÉ SON LAS EMOCIONES?", session.Output);
                Assert.Contains("LAS EMOCIONES SON REACCIONES DE NUESTRO CUERPO", session.Output);
                session.Tap("Continuar");
                Assert.IsType<MainPage>(session.Host.TopPage);
                // After Continuar the modal stack must be empty, so the explanation was closed
                // rather than covered by another page.
                Assert.Empty(session.Host.Run(() => session.Host.App.MainPage.Navigation.ModalStack));
            }
        }

        [Fact]
        public void Wheel_PlaysOnceThenOpensTheEmotion()
        {
            using (var session = new Session())
            {
                // The wheel's animation is "<Emotion>_roulette.json", as EmotionService builds it.
                // For example, "Fear_roulette.json" gives "Fear".
                var wheel = Session.Animation(session.StartAtWheel());
                var emotion = wheel.Animation.Replace("_roulette.json", string.Empty);
                Assert.Contains(emotion, _emotions);
                // The first tap starts the spin and disables the wheel.
                session.Tap("animationView");
                Assert.True(wheel.IsAnimating);
                Assert.False(wheel.IsEnabled);
                // The host ignores taps on a disabled view, so this second tap cannot start
                // another spin. The emotion page comes only when the spin ends.
                session.Tap("animationView");
                var page = session.WaitFor<EmotionAnimation>();
                Assert.Equal($"resource://{emotion}.json?assembly=Labs.Emocionario", ((EmotionViewModel)page.BindingContext).Emotion);
                // The emotion page is pushed over the wheel, whose stack holds three pages, so the
                // count is four.
                Assert.Equal(4, session.Host.Run(() => page.Navigation.NavigationStack.Count));
            }
        }

        [Fact]
        public void EmotionAnimation_PlaysOnItsBackgroundThenOpensInformation()
        {
            using (var session = new Session())
            {
                var emotion = Session.Animation(session.StartAtWheel()).Animation.Replace("_roulette.json", string.Empty);
                session.Tap("animationView");
                var animation = Session.Animation(session.WaitFor<EmotionAnimation>());
                // It is already playing when first seen, since the host starts AutoPlay animations
                // as a page comes on top.
                Assert.True(animation.IsAnimating);
                Assert.Equal($"resource://{emotion}.json?assembly=Labs.Emocionario", animation.Animation);
                // The view's background is the hex color in the emotion's AnimationBackground.
                Assert.Equal(Color.FromHex(Session.Data(emotion).AnimationBackground), animation.BackgroundColor);
                // The information page follows without a tap.
                var information = (EmotionInformationViewModel)session.WaitFor<EmotionInformation>().BindingContext;
                Assert.Equal(Session.Data(emotion).Name, information.EmotionName);
            }
        }

        [Fact]
        public void Information_ShowsTheEmotionAndVolverAGirarReturnsToTheWheel()
        {
            using (var session = new Session())
            {
                // SpinToInformation gives the chosen emotion's name, and Session.Data turns it
                // into the parsed data that the checks compare against.
                var emotion = Session.Data(session.SpinToInformation());
                var output = session.Output;
                // Labels print their text and images print "image: " with their source, so each
                // field must appear in the printed page.
                foreach (var text in new[] { emotion.Name, emotion.Description, "image: " + emotion.Image, emotion.Characteristic1, emotion.Characteristic2 })
                {
                    Assert.Contains(text, output);
                }
                session.Tap("Volver a girar");
                var wheel = session.WaitFor<MainPage>();
                // Three pages again, the same as before the spin, so the emotion and information
                // pages were removed rather than a new wheel pushed.
                Assert.Equal(3, session.Host.Run(() => wheel.Navigation.NavigationStack.Count));
                // The wheel must be enabled again, or the host would ignore the next tap and
                // EmotionAnimation would never come.
                Assert.True(Session.Animation(wheel).IsEnabled);
                session.Tap("animationView");
                session.WaitFor<EmotionAnimation>();
            }
        }

        [Fact]
        public void Quiz_AsksEachQuestionInOrderThenOpensTheMedal()
        {
            using (var session = new Session())
            {
                var emotion = Session.Data(session.SpinToInformation());
                session.Tap("Comenzar");
                var number = 0;
                // Questions must come in Id order and be numbered 1, 2, 3 on screen, whatever
                // order the JSON lists them in.
                foreach (var question in emotion.Questions.OrderBy(x => x.Id))
                {
                    var page = session.Host.TopPage;
                    Assert.IsType(question.Type == QuestionTypeEnum.Point ? typeof(PointQuestion) : typeof(DragQuestion), page);
                    // dynamic, because the page's model is either a PointQuestionViewModel or a
                    // DragQuestionViewModel, and both have these two properties.
                    dynamic vm = page.BindingContext;
                    Assert.Equal(question.Text, (string)vm.QuestionText);
                    Assert.Equal(++number, (int)vm.QuestionNumber);
                    // Continuar before an answer must not leave the page, because the button is
                    // hidden or disabled and the host skips it.
                    session.Tap("Continuar");
                    Assert.Same(page, session.Host.TopPage);
                    session.AnswerRight();
                }
                session.WaitFor<ObtainedMedal>();
            }
        }

        [Fact]
        public void PointQuestion_RightRingsGreenWrongShowsReintentar()
        {
            using (var session = new Session())
            {
                session.SpinToInformation();
                session.Tap("Comenzar");
                var page = Assert.IsType<PointQuestion>(session.Host.TopPage);
                var vm = (PointQuestionViewModel)page.BindingContext;
                // Opt1IsAnswer decides which of ImgOption1 and ImgOption2 is right. For example,
                // false makes 2 right and 1 wrong.
                var right = vm.Opt1IsAnswer ? "1" : "2";
                var wrong = vm.Opt1IsAnswer ? "2" : "1";
                var continueButton = page.FindByName<Button>("Continue");

                // A wrong pick rings its picture DimGray, hides Continuar and shows Reintentar.
                session.Tap("ImgOption" + wrong);
                Assert.Equal(Brush.DimGray, page.FindByName<Ellipse>("Ellipse" + wrong).Stroke);
                Assert.False(continueButton.IsVisible);
                Assert.True(page.FindByName<Button>("ReintentarButton").IsVisible);

                // Reintentar resets the ring to LightGray and brings Continuar back, but disabled
                // until a right pick.
                session.Tap("Reintentar");
                Assert.Equal(Brush.LightGray, page.FindByName<Ellipse>("Ellipse" + wrong).Stroke);
                Assert.True(continueButton.IsVisible);
                Assert.False(continueButton.IsEnabled);
                Assert.False(page.FindByName<Button>("ReintentarButton").IsVisible);

                // A right pick rings LightSeaGreen and enables Continuar, which then leaves the
                // page.
                session.Tap("ImgOption" + right);
                Assert.Equal(Brush.LightSeaGreen, page.FindByName<Ellipse>("Ellipse" + right).Stroke);
                Assert.True(continueButton.IsEnabled);
                session.Tap("Continuar");
                Assert.NotSame(page, session.Host.TopPage);
            }
        }

        [Fact]
        public void DragQuestion_RightGetsGreenBorderWrongShowsReintentar()
        {
            using (var session = new Session())
            {
                session.SpinToInformation();
                session.Tap("Comenzar");
                // The first question is answered so that the second, which must be a drag
                // question, is on top.
                session.AnswerRight();
                var page = Assert.IsType<DragQuestion>(session.Host.TopPage);
                var options = ((DragQuestionViewModel)page.BindingContext).OptionList;
                // At least two wrong options are needed, because wrong[1] is used below.
                var wrong = options.Where(x => !x.IsCorrect).Select(x => x.Text).ToList();
                var right = options.First(x => x.IsCorrect).Text;
                // Finds an option's button among the list's cells on the main thread. Each cell is
                // a StackLayout holding exactly one button.
                Button Option(string text) => session.Host.Run(() => page.FindByName<ListView>("OptionsView").TemplatedItems
                    .Cast<ViewCell>().Select(x => ((StackLayout)x.View).Children.OfType<Button>().Single()).Single(x => x.Text == text));

                session.Tap(wrong[0]);
                Assert.Equal(Color.DimGray, Option(wrong[0]).BorderColor);
                Assert.True(page.FindByName<Button>("ReintentarButton").IsVisible);
                // While a wrong pick stands, tapping the right option leaves it LightGray, so no
                // pick counts until Reintentar.
                session.Tap(right);
                Assert.Equal(Color.LightGray, Option(right).BorderColor);

                session.Tap("Reintentar");
                Assert.Equal(Color.LightGray, Option(wrong[0]).BorderColor);
                // A second wrong pick, then Reintentar, then the right one shows that retries can
                // repeat before the question is passed.
                session.Tap(wrong[1]);
                session.Tap("Reintentar");
                session.Tap(right);
                Assert.Equal(Color.LightSeaGreen, Option(right).BorderColor);
                Assert.True(page.FindByName<Button>("Continue").IsEnabled);
                session.Tap("Continuar");
                Assert.NotSame(page, session.Host.TopPage);
            }
        }

        [Fact]
        public void Medal_PlaysThenOpensTips()
        {
            using (var session = new Session())
            {
                // PlayToMedal gives the emotion's name, and its medal page is on top.
                var emotion = session.PlayToMedal();
                var medal = Session.Animation(session.Host.TopPage);
                Assert.True(medal.IsAnimating);
                // The medal is that emotion's "<Emotion>_medal.json", and the tips page follows
                // without a tap.
                Assert.Equal($"resource://{emotion}_medal.json?assembly=Labs.Emocionario", medal.Animation);
                session.WaitFor<EmotionTips>();
            }
        }

        [Fact]
        public void Tips_ShowTheTipsAndVolverAJugarOffersAnotherEmotion()
        {
            using (var session = new Session())
            {
                var emotion = session.PlayToMedal();
                session.WaitFor<EmotionTips>();
                var output = session.Output;
                var data = Session.Data(emotion);
                // The heading, the tip title and every tip's picture and text must be in the
                // printed page.
                Assert.Contains("RECUERDA", output);
                Assert.Contains(data.TipTitle, output);
                foreach (var tip in data.Tips)
                {
                    Assert.Contains("image: " + tip.Image, output);
                    Assert.Contains(tip.Description, output);
                }
                session.Tap("VOLVER A JUGAR");
                var wheel = session.WaitFor<MainPage>();
                // Back on the wheel with three pages, as after "Volver a girar".
                Assert.Equal(3, session.Host.Run(() => wheel.Navigation.NavigationStack.Count));
                // The wheel now lands on another emotion, since EmotionService never returns the
                // emotion it is given.
                Assert.NotEqual(emotion + "_roulette.json", Session.Animation(wheel).Animation);
            }
        }

        [Fact]
        public void ReadAloud_SpeaksEachScreenAndATapStopsIt()
        {
            using (var session = new Session())
            {
                var page = session.WaitFor<EmotionsExplanation>();
                var audio = Session.Animation(page, "audioAnimation");
                // A tap starts reading and swaps the icon to its playing animation, and a second
                // tap stops reading and swaps it back.
                session.Tap("audioAnimation");
                Assert.Equal("Icon_audio_playing.json", audio.Animation);
                session.Tap("audioAnimation");
                Assert.Equal("Icon_audio.json", audio.Animation);
                // The speech stub writes each text as it starts it. The title must appear, and the
                // paragraph must not, because the second tap stopped the reading before it began.
                Thread.Sleep(1500);
                Assert.Contains("TextToSpeech: ¿QUÉ SON LAS EMOCIONES?", session.Output);
                Assert.DoesNotContain("TextToSpeech: LAS EMOCIONES", session.Output);
                session.Tap("Continuar");

                var emotion = Session.Data(session.SpinToInformation());
                // Only the text before the first tag is matched, because the spoken description
                // has its tags stripped.
                Speak(session, emotion.Description.Split('<')[0]);
                session.Tap("audioAnimation");
                session.Tap("Comenzar");
                // Read twice, so the question page must speak again on a second tap. The question
                // text is spoken lowercased.
                Speak(session, emotion.Questions[0].Text.ToLower());
                Speak(session, emotion.Questions[0].Text.ToLower());
                session.AnswerRight();
                // The drag question's options are spoken lowercased and joined by ". ". For
                // example, options "A" and "B" give "a. b".
                Speak(session, string.Join(". ", emotion.Questions[1].Options.Select(x => x.Text.ToLower())));
                Assert.Contains("TextToSpeech: " + emotion.Questions[1].Text.ToLower(), session.Output);
                session.AnswerRight();
                session.AnswerRight();
                session.WaitFor<EmotionTips>();
                // The tips page reads its tips, the third among them, lowercased.
                Speak(session, emotion.Tips[2].Description.ToLower());
            }
        }

        /// <summary>
        /// Taps the audio icon on top and waits until it has spoken the text once more and ended.
        /// </summary>
        private static void Speak(Session session, string expected)
        {
            // Counts the spoken pieces that hold the text by splitting the output at each
            // "TextToSpeech: " prefix the stub writes.
            int Count() => session.Output.Split("TextToSpeech: ").Count(x => x.Contains(expected));
            var audio = Session.Animation(session.Host.TopPage, "audioAnimation");
            var before = Count();
            session.Tap("audioAnimation");
            Assert.Equal("Icon_audio_playing.json", audio.Animation);
            // Polls up to 200 × 50 ms = 10 s, until the text was spoken once more and the icon is
            // idle again, so the reading has ended before the next step.
            for (var i = 0; i < 200 && (Count() == before || audio.Animation != "Icon_audio.json"); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(Count() > before, $"\"{expected}\" was not spoken:\n{session.Output}");
        }

        [Fact]
        public void EmotionSelectedAnimation_PlaysHappy()
        {
            using (var session = new Session())
            {
                var animation = session.Host.Run(() =>
                {
                    // Built and played on the main thread with no navigation, so only the view's
                    // resource and its playing state are checked.
                    var view = Session.Animation(new EmotionSelectedAnimation());
                    view.PlayAnimation();
                    return view;
                });
                Assert.Equal("resource://happy.json?assembly=Labs.Emocionario", animation.Animation);
                Assert.True(animation.IsAnimating);
            }
        }
    }
}
