using Labs.Emocionario.Services;
using Labs.Emocionario.Views;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace Labs.Emocionario
{
    public partial class App : Application
    {
        private readonly IQuestionService questionService;
        public App()
        {
            InitializeComponent();
            // Readonly and set once here, because OnStart reads from it.
            questionService = new QuestionService();
            // The splash page is wrapped so it starts inside a navigation stack.
            MainPage = new NavigationPage(new FirstSplashPage());
            Device.SetFlags(new[] { "Shapes_Experimental", "Brush_Experimental" });
        }

        /// <summary>
        /// Runs after the constructor, so the service is ready. Each emotion's stored value is
        /// replaced only when UpdatePreference returns true; otherwise the stored value is kept.
        /// The same name goes to both service calls and is the preference key, so all three must
        /// change together.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
            //   El fin de esto, es tener el JSON en MEMORIA para que se pueda consumir,
            //   con problemáticas de autenticación que no son tema de esta aplicación.
            if (questionService.UpdatePreference("Anger"))
            {
                Preferences.Set("Anger", questionService.GetFromFile("Anger"));
            }
            if (questionService.UpdatePreference("Disgust"))
            {
                Preferences.Set("Disgust", questionService.GetFromFile("Disgust"));
            }
            if (questionService.UpdatePreference("Fear"))
            {
                Preferences.Set("Fear", questionService.GetFromFile("Fear"));
            }
            if (questionService.UpdatePreference("Joy"))
            {
                Preferences.Set("Joy", questionService.GetFromFile("Joy"));
            }
            if (questionService.UpdatePreference("Sadness"))
            {
                Preferences.Set("Sadness", questionService.GetFromFile("Sadness"));
            }
            if (questionService.UpdatePreference("Surprise"))
            {
                Preferences.Set("Surprise", questionService.GetFromFile("Surprise"));
            }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
