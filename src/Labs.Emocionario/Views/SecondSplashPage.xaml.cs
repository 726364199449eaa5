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

		private bool _mainPagePushed = false;

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// Only on the first appearance: returning to this page leaves it on top.
			if (_mainPagePushed)
			{
				return;
			}
			_mainPagePushed = true;
			// Holds the splash for three seconds, then pushes the main page on top of this one.
			await System.Threading.Tasks.Task.Delay(3000);
			await Navigation.PushAsync(new MainPage());

		}
	}
}
