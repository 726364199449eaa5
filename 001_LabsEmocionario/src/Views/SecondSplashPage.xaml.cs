using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Labs.Emocionario.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecondSplashPage : ContentPage
	{
		public SecondSplashPage()
		{
			InitializeComponent();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// Holds the splash for three seconds, then pushes the main page on top of this one.
			await System.Threading.Tasks.Task.Delay(3000);
			await Navigation.PushAsync(new MainPage());

		}
	}
}
