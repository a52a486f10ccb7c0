using System.ComponentModel;
using PriviMex.Model.Entities.Sheet;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// A carousel item of a sheet being taken: what the question shows, plus the colour of each
    /// answer button, which changes as the answer is given and corrected.
    /// </summary>
    public class SheetCarouselItem : CarouselSheetItem, INotifyPropertyChanged
    {
        private ColorHandler _colors = new ColorHandler();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies what the question shows from the item the sheet's questions made.
        /// </summary>
        public SheetCarouselItem(CarouselSheetItem source)
        {
            foreach (var property in typeof(CarouselSheetItem).GetProperties())
            {
                if (property.CanWrite)
                {
                    property.SetValue(this, property.GetValue(source));
                }
            }
        }

        public Color Answer10Color => _colors.Answer10Color;
        public Color Answer11Color => _colors.Answer11Color;
        public Color Answer20Color => _colors.Answer20Color;
        public Color Answer21Color => _colors.Answer21Color;
        public Color Answer30Color => _colors.Answer30Color;
        public Color Answer31Color => _colors.Answer31Color;
        public Color Answer40Color => _colors.Answer40Color;
        public Color Answer41Color => _colors.Answer41Color;

        public void SetColors(ColorHandler colors)
        {
            _colors = colors;
            OnPropertyChanged(nameof(Answer10Color));
            OnPropertyChanged(nameof(Answer11Color));
            OnPropertyChanged(nameof(Answer20Color));
            OnPropertyChanged(nameof(Answer21Color));
            OnPropertyChanged(nameof(Answer30Color));
            OnPropertyChanged(nameof(Answer31Color));
            OnPropertyChanged(nameof(Answer40Color));
            OnPropertyChanged(nameof(Answer41Color));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
