// Stand-in for Microcharts and Microcharts.Forms (the API before 0.9, with Entry): charts keep their values and
// show them as text on the screen.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Microcharts
{
    /// <summary>One value of a chart.</summary>
    public class Entry
    {
        public Entry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SKColor Color { get; set; } = SKColors.Black;
    }

    public enum LineMode { None, Spline, Straight }

    /// <summary>A chart: its entries and how they are labelled.</summary>
    public abstract class Chart
    {
        public IEnumerable<Entry> Entries { get; set; } = new Entry[0];

        public float LabelTextSize { get; set; } = 16;

        public float? InternalMinValue { get; set; }

        public float? InternalMaxValue { get; set; }

        public float MinValue { get => InternalMinValue ?? (Entries.Any() ? Entries.Min(e => e.Value) : 0); set => InternalMinValue = value; }

        public float MaxValue { get => InternalMaxValue ?? (Entries.Any() ? Entries.Max(e => e.Value) : 0); set => InternalMaxValue = value; }

        /// <summary>The chart as one line of text: its kind and label=value pairs.</summary>
        public override string ToString()
        {
            return GetType().Name + ": " + string.Join(", ", Entries.Select(e => (e.Label ?? "") + "=" + (e.ValueLabel ?? e.Value.ToString(CultureInfo.InvariantCulture))));
        }
    }

    public class DonutChart : Chart
    {
        public float HoleRadius { get; set; } = 0.5f;
    }

    public class BarChart : Chart
    {
    }

    public class LineChart : Chart
    {
        public LineMode LineMode { get; set; } = LineMode.Spline;
    }
}

namespace Microcharts.Forms
{
    /// <summary>The view that shows a chart.</summary>
    public class ChartView : SkiaSharp.Views.Forms.SKCanvasView, IScreenText
    {
        public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView));

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set => SetValue(ChartProperty, value);
        }

        public new string ScreenText => Chart?.ToString() ?? "(empty chart)";
    }
}
