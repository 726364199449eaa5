using System.IO;
using Labs.Emocionario.Model;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Labs.Emocionario.Services
{
    public class QuestionService : IQuestionService
    {
        /// <summary>
        /// The text of the emotion's data file, embedded in the app as Data/&lt;name&gt;.json.
        /// </summary>
        public string GetFromFile(string name)
        {
            using (var stream = typeof(QuestionService).Assembly.GetManifestResourceStream($"Labs.Emocionario.Data.{name}.json"))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// True when nothing is stored under the name, or the stored text is not the file's.
        /// </summary>
        public bool UpdatePreference(string name)
        {
            return Preferences.Get(name, null) != GetFromFile(name);
        }

        public Emotion GetEmotionData(string name)
        {
            return JsonConvert.DeserializeObject<Emotion>(Preferences.Get(name, null));
        }
    }
}
