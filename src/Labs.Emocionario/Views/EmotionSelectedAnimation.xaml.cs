/*
 * Code-behind for a content page whose XAML is compiled at build time and loaded by the
 * constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Labs.Emocionario.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionSelectedAnimation : ContentPage
    {

        public EmotionSelectedAnimation()
        {
            // Builds the elements declared in XAML, so it must run before any named element is
            // used.
            InitializeComponent();

        }

        async void animationView_OnFinishedAnimation(object sender, EventArgs e)
        {
        }
    }
}
