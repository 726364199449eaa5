// The app's start here, a stand-in for the phone: it starts the app headless and reads one tap a
// line from standard input (an x:Name or a button's text on the page on top) until its end.
using System;

namespace Labs.Emocionario.Host
{
    public static class Program
    {
        public static void Main()
        {
            using (var host = AppHost.Start())
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                    {
                        host.Tap(line.Trim());
                    }
                }
            }
        }
    }
}
