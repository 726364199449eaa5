/*
 * Picks an emotion for the wheel and the animation that lands on it.
 */
namespace Labs.Emocionario.Services
{
    public interface IEmotionService
    {
        (string emotion, string animation) GetEmotion(string emotion);
    }
}
