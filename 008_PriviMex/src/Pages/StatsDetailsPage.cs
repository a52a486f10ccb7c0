/*
 * Shows one donut chart card per argument of a StatsViewModel, for either completion or error
 * percentages, depending on the EStatsType given to the constructor. The constructor only stores
 * the type, the view model and a title. The visible content is built by BuildDetailContentPage,
 * which is called only from the OrientationChanged override, so the page has no content until
 * OrientationChanged runs. Each build walks ArgumentsName and pairs every name by position with
 * the entry list for the chosen type.
 */
using Microcharts;
using Microcharts.Forms;
using PriviMex.Model.Entities;
using PriviMex.Util;
using PriviMex.ViewModels;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Entry = Microcharts.Entry;

namespace PriviMex.Pages
{
    public class StatsDetailsPage : BasePage
    {
        const string PercentCompletionText = "% di completamento";
        const string PercentErrorText = "% di errori";

        const string DoneText = "Fatti";
        const string ToDoText = "Da fare";

        const string ErrorsText = "Errori";
        const string RightToDoText = "Giuste/non fatte";

        /// <summary>
        /// Set once in the constructor and read on each rebuild to pick the completion or the error
        /// branch.
        /// </summary>
        readonly EStatsType _type;

        /// <summary>
        /// Null if the binding context is not a StatsViewModel, in which case the builder's first
        /// ViewModel access throws.
        /// </summary>
        StatsViewModel ViewModel => BindingContext as StatsViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatsDetailsPage"/> class.
        /// </summary>
        public StatsDetailsPage(EStatsType type, StatsViewModel viewModel)
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);
            BindingContext = viewModel;

            // Any type other than Completion, Error included, gets the error title.
            Title = type == EStatsType.Completion ? PercentCompletionText : PercentErrorText;
            _type = type;
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);
            // The old layout is dropped and a new one is built, so every orientation change
            // rebuilds the whole card list from the view model's current values instead of reusing
            // the previous charts.
            Content = null;
            Content = BuildDetailContentPage();
        }

        ScrollView BuildDetailContentPage()
        {
            var pageContent = new ScrollView()
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };

            var stack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };

            if (_type == EStatsType.Completion)
            {
                // i runs alongside ArgumentsName and indexes ArgumentsCompletionEntries, so that
                // list must have at least as many items as ArgumentsName or the indexer throws;
                // extra entries are ignored.
                int i = 0;
                foreach (var item in ViewModel.ArgumentsName)
                {
                    // Two slices that add up to 100: the entry's value as done and the rest as to
                    // do. A value of 35 gives slices of 35 and 65, labelled "35" and "65".
                    var entries = new[]
                  {
                        new Entry (ViewModel.ArgumentsCompletionEntries[i].Value)
                        {
                            Color = SKColor.Parse("#3E8CD8"),
                            Label = DoneText,
                            ValueLabel = ViewModel.ArgumentsCompletionEntries[i].Value.ToString()
                        },
                        new Entry (100 - ViewModel.ArgumentsCompletionEntries[i].Value)
                        {
                            Color = SKColor.Parse("#EAEAEA"),
                            Label = ToDoText,
                            ValueLabel = (100 - ViewModel.ArgumentsCompletionEntries[i].Value).ToString()
                        }
                    };

                    var donutChart = new DonutChart()
                    {
                        Entries = entries,
                        LabelTextSize = 35
                    };

                    var chartView = new ChartView()
                    {
                        Chart = donutChart,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 200,
                    };

                    var cardView = new Views.CardView
                    {
                        Margin = new Thickness(5, 5),
                        Padding = new Thickness(0, 5),
                        Content = new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Spacing = 5,
                            Children =
                            {
                                new Label
                                {
                                    // Numbered from 1, so the first card reads "1 - " followed by
                                    // the argument name, the same numbering as the rows of
                                    // StatsPage's summary table.
                                    Text = (i + 1) + " - " + item,
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#000000"),
                                },
                                Graphics.MakeLine(),
                                chartView
                            }
                        }
                    };
                    stack.Children.Add(cardView);
                    i++;
                }
            }
            else
            {
                // Same pairing rule as the completion branch, here against
                // ArgumentsPercentageErrorEntries.
                int i = 0;
                foreach (var item in ViewModel.ArgumentsName)
                {
                    // Error share against the remaining share. A value of 20 gives a slice of 20
                    // for errors and 80 for right or not done.
                    var entries = new[]
                  {
                        new Entry (ViewModel.ArgumentsPercentageErrorEntries[i].Value)
                        {
                            Color = SKColor.Parse("#D20613"),
                            Label = ErrorsText,
                            ValueLabel = ViewModel.ArgumentsPercentageErrorEntries[i].Value.ToString()
                        },
                        new Entry (100 - ViewModel.ArgumentsPercentageErrorEntries[i].Value)
                        {
                            Color = SKColor.Parse("#0DA03E"),
                            Label = RightToDoText,
                            ValueLabel = (100 - ViewModel.ArgumentsPercentageErrorEntries[i].Value).ToString()
                        }
                    };

                    var donutChart = new DonutChart()
                    {
                        Entries = entries,
                        LabelTextSize = 35
                    };

                    var chartView = new ChartView()
                    {
                        Chart = donutChart,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 200
                    };

                    var cardView = new Views.CardView
                    {
                        Margin = new Thickness(5, 5),
                        Padding = new Thickness(0, 5),
                        Content = new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Spacing = 5,
                            Children =
                            {
                                new Label
                                {
                                    // Unlike the completion cards, the error cards show the name
                                    // without a number.
                                    Text = item,
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#000000"),
                                },
                                Graphics.MakeLine(),
                                chartView
                            }
                        }
                    };
                    stack.Children.Add(cardView);
                    i++;
                }
            }

            // All cards sit in one vertical stack inside a scroll view with a hidden scroll bar,
            // so a long argument list scrolls.
            pageContent.Content = stack;
            return pageContent;
        }
    }
}
