/*
 * Reads an emotion's JSON from the app and from preferences, and parses it.
 */
using Labs.Emocionario.Model;

namespace Labs.Emocionario.Services
{
    public interface IQuestionService
    {
        string GetFromFile(string name);

        bool UpdatePreference(string name);

        Emotion GetEmotionData(string name);
    }
}
