// Stand-in for Xamarin.Essentials.TextToSpeech off a device: it writes the text it speaks to
// standard output and takes about as long as saying it would. A cancel ends it quietly.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class TextToSpeech
    {
        public static async Task SpeakAsync(string text, CancellationToken cancelToken = default)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return;
            }
            Console.WriteLine("TextToSpeech: " + text);
            try
            {
                await Task.Delay(20 * text.Length, cancelToken);
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
