using System;
using Xamarin.Forms;

namespace Labs.Emocionario.Views
{
    /// <summary>
    /// The page of one question; raises QuestionAnswered when the child moves on from it.
    /// </summary>
    public class QuestionPage : ContentPage
    {
        public event EventHandler QuestionAnswered;

        protected void QuestionAnsweredHandler(EventArgs e)
        {
            QuestionAnswered?.Invoke(this, e);
        }
    }
}
