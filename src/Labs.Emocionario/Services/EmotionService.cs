using System;
using System.Linq;

namespace Labs.Emocionario.Services
{
    public class EmotionService : IEmotionService
    {
        private static readonly string[] _emotions = { "Anger", "Disgust", "Fear", "Joy", "Sadness", "Surprise" };
        private static readonly Random _random = new Random();

        /// <summary>
        /// A random emotion other than the given one, and the wheel animation that stops on it.
        /// </summary>
        public (string emotion, string animation) GetEmotion(string emotion)
        {
            var others = _emotions.Where(x => x != emotion).ToArray();
            var next = others[_random.Next(others.Length)];
            return (next, next + "_roulette.json");
        }
    }
}
