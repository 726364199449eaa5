/*
 * Android entry activity. On creation it initializes Xamarin.Essentials and then Xamarin.Forms
 * with this activity and its saved state, then loads the shared App. Permission results go to
 * Xamarin.Essentials before the base handler.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Labs.Emocionario.Droid
{
    /// <summary>
    /// Listing screen-size and orientation changes makes Android hand rotation to the running
    /// activity instead of recreating it, so the Forms app is not loaded again.
    /// </summary>
    [Activity(Label = "Emocionario", Theme = "@style/MainTheme", MainLauncher = true, Exported = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
