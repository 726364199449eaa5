/*
 * Shows the first splash screen and, three seconds after it first appears, pushes SecondSplashPage
 * onto the navigation stack.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstSplashPage : ContentPage
    {
        public FirstSplashPage()
        {
            InitializeComponent();
        }

        private bool _secondSplashPushed = false;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Pushes only on the first appearance: returning to this page leaves it on top.
            if (_secondSplashPushed)
            {
                return;
            }
            // Set before the delay, so an appearance during the three-second wait does not push a
            // second page.
            _secondSplashPushed = true;
            await Task.Delay(3000);
            await Navigation.PushAsync(new SecondSplashPage());
        }
    }
}
