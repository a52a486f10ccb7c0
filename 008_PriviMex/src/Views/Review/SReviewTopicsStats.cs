/*
 * Builds a review card for the topics with the most errors: a bold title across the top, and below
 * it a list of coloured topic boxes on the left beside a donut chart on the right. The caller
 * passes the topic names and the chart entries separately. Build assembles the grid from
 * MakeArgumentGrid and MakeArgumentChart and wraps it in a CardView. Each call to Build creates
 * new views from the stored arrays.
 */
using Microcharts;
using Microcharts.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;

namespace PriviMex.Views.Review {
    public class SReviewTopicsStats {

        private const string ArgumentsStatisticsGridTitle = "Gli argomenti su cui hai commesso più errori";

        private readonly string[] _topicsWithMoreErrors;
        private Microcharts.Entry[] _topicsChartEntries;

        public SReviewTopicsStats(string[] topicsWithMoreErrors, Microcharts.Entry[] topicsChartEntries) {
            _topicsWithMoreErrors = topicsWithMoreErrors;
            _topicsChartEntries = topicsChartEntries;
        }

        public View Build() {
            Grid gridSimple = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Both rows size to their content, so the title row takes only the height of its text.
            gridSimple.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            gridSimple.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The columns give 60 percent of the width to the topic list and 40 percent to the
            // chart.
            gridSimple.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.60, GridUnitType.Star) });
            gridSimple.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.40, GridUnitType.Star) });

            var separatorUserLabel = new Label {
                Text = ArgumentsStatisticsGridTitle,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#000000")
            };

            gridSimple.Children.Add(separatorUserLabel, 0, 0);
            // Spanning both columns centres the title over the list and the chart together.
            Grid.SetColumnSpan(separatorUserLabel, 2);

            gridSimple.Children.Add(MakeArgumentGrid(), 0, 1);
            gridSimple.Children.Add(MakeArgumentChart(), 1, 1);

            return new CardView() {
                Content = gridSimple,
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };
        }

        private View MakeArgumentGrid() {
            var stackLayoutTopicsList = new StackLayout {
                Spacing = 5,
                VerticalOptions = LayoutOptions.Center
            };
            int index = 0;
            foreach (string topic in _topicsWithMoreErrors) {
                // Topics are read in order, and reading stops at the first null or empty name, so
                // any names after it are never shown. The nth topic shown gets the nth colour in
                // TopicsColor; for example {"A", "", "C"} shows only A, coloured #222E50.
                if (topic == null || topic.Equals(string.Empty))
                    break;
                else
                    stackLayoutTopicsList.Children.Add(new SReviewTopicBox(TopicsColor[index++], topic).Build());
            }

            return stackLayoutTopicsList;
        }

        private View MakeArgumentChart() {
            var chart = new DonutChart { Entries = _topicsChartEntries };
            return new ChartView() {
                Chart = chart,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 175
            };
        }

        private readonly static string[] TopicsColor = {
            "#222E50",
            "#439A86",
            "#BCD8C1",
            "#E9D985"
        };

    }
}
