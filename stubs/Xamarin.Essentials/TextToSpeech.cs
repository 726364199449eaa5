// Stand-in for Xamarin.Essentials.TextToSpeech off a device: it writes the text it speaks to
// standard output and takes about as long as saying it would. A cancel while it speaks ends it
// quietly; a call whose token is already cancelled throws, as on a device.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class TextToSpeech
    {
        public static async Task SpeakAsync(string text, CancellationToken cancelToken = default)
        {
            cancelToken.ThrowIfCancellationRequested();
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
