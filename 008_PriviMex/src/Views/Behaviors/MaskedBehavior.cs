using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;

namespace PriviMex.Views.Behaviors
{
    /// <summary>
    /// Formats an entry's text after a mask while the user types: each X takes one typed character,
    /// every other mask character is put in by the behavior, and text past the mask is cut off.
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        private const char Placeholder = 'X';

        private string _mask = string.Empty;
        private IDictionary<int, char> _positions;

        public string Mask
        {
            get => _mask;
            set
            {
                _mask = value ?? string.Empty;
                SetPositions();
            }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void SetPositions()
        {
            _positions = new Dictionary<int, char>();
            for (var i = 0; i < _mask.Length; i++)
            {
                if (_mask[i] != Placeholder)
                {
                    _positions.Add(i, _mask[i]);
                }
            }
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var text = entry?.Text;

            if (string.IsNullOrEmpty(text) || _positions == null || _mask.Length == 0)
            {
                return;
            }

            var masked = ApplyMask(text);
            if (masked != text)
            {
                entry.Text = masked;
            }
        }

        /// <summary>
        /// Takes the typed characters (the mask's own characters dropped) and lays them out on
        /// the mask; a deleted trailing separator is not put back.
        /// </summary>
        private string ApplyMask(string text)
        {
            var typed = new StringBuilder();
            foreach (var c in text)
            {
                if (!_positions.Values.Contains(c))
                {
                    typed.Append(c);
                }
            }

            var result = new StringBuilder();
            var index = 0;
            for (var i = 0; i < _mask.Length && index < typed.Length; i++)
            {
                if (_positions.TryGetValue(i, out var literal))
                {
                    result.Append(literal);
                }
                else
                {
                    result.Append(typed[index]);
                    index++;
                }
            }

            return result.ToString();
        }
    }
}
