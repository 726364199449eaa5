// Stand-in for the Lottie view of the Com.Airbnb.Xamarin.Forms.Lottie package, which is not
// served here. It draws nothing: playing reads the named animation from its embedded resource,
// takes its length from the JSON (frames over frame rate) and raises OnFinishedAnimation on the
// main thread once that time has passed, unless StopAnimation came first.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public enum AnimationSource
    {
        EmbeddedResource
    }

    public enum RepeatMode
    {
        Restart,
        Reverse
    }

    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView));

        public static readonly BindableProperty AnimationSourceProperty =
            BindableProperty.Create(nameof(AnimationSource), typeof(AnimationSource), typeof(AnimationView), AnimationSource.EmbeddedResource);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), true);

        public static readonly BindableProperty RepeatModeProperty =
            BindableProperty.Create(nameof(RepeatMode), typeof(RepeatMode), typeof(AnimationView), RepeatMode.Restart);

        private int _play;

        public event EventHandler Clicked;

        public event EventHandler OnFinishedAnimation;

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public AnimationSource AnimationSource
        {
            get => (AnimationSource)GetValue(AnimationSourceProperty);
            set => SetValue(AnimationSourceProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public RepeatMode RepeatMode
        {
            get => (RepeatMode)GetValue(RepeatModeProperty);
            set => SetValue(RepeatModeProperty, value);
        }

        public bool IsAnimating { get; private set; }

        public void PlayAnimation()
        {
            var duration = ReadDuration();
            var play = ++_play;
            IsAnimating = true;
            Device.StartTimer(duration, () =>
            {
                if (play == _play && IsAnimating)
                {
                    IsAnimating = false;
                    OnFinishedAnimation?.Invoke(this, EventArgs.Empty);
                }
                return false;
            });
        }

        public void StopAnimation()
        {
            IsAnimating = false;
        }

        /// <summary>
        /// What the platform does when the view is tapped.
        /// </summary>
        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// "name.json" is looked up in the app's assembly, "resource://name.json?assembly=A" in A;
        /// either way under the manifest name "&lt;assembly name&gt;.name.json".
        /// </summary>
        private TimeSpan ReadDuration()
        {
            var name = Animation ?? string.Empty;
            var assembly = Application.Current.GetType().Assembly;
            if (name.StartsWith("resource://"))
            {
                var parts = name.Substring("resource://".Length).Split('?');
                name = parts[0];
                var assemblyName = parts.Skip(1).Select(x => x.Split('=')).Where(x => x[0] == "assembly").Select(x => x[1]).FirstOrDefault();
                if (assemblyName != null)
                {
                    assembly = Assembly.Load(new AssemblyName(assemblyName));
                }
            }
            var resource = assembly.GetName().Name + "." + name;
            using (var stream = assembly.GetManifestResourceStream(resource))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException($"No animation resource {resource}", resource);
                }
                var json = JObject.Parse(new StreamReader(stream).ReadToEnd());
                var frames = (double)json["op"] - (double)json["ip"];
                return TimeSpan.FromSeconds(frames / (double)json["fr"]);
            }
        }
    }
}
