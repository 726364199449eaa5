/*
 * Copies a given sequence of tips into an observable collection and exposes it with a title for
 * binding, both filled once in the constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Labs.Emocionario.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Labs.Emocionario.ViewModels
{
    public class TipsViewModel:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Created at declaration so the constructor can add to it right away.
        /// </summary>
        private ObservableCollection<Tip> _tips = new ObservableCollection<Tip>();
        private readonly string _tipTitle;

        public ObservableCollection<Tip> TipList
        {
            get => _tips;
        }

        public string TipTitle
        {
            get => _tipTitle;
        }


        public TipsViewModel(System.Collections.Generic.IEnumerable<Tip> tips, string title)
        {
            _tipTitle = title;

            // Items are added in the sequence's order; an empty sequence leaves TipList empty.
            tips.ForEach((x) => { _tips.Add(x); });


        }
    }
}
