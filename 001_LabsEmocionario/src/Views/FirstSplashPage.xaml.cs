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

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page waits 3 seconds and pushes
            // again.
            await Task.Delay(3000);
            await Navigation.PushAsync(new SecondSplashPage());
        }
    }
}
