/*
 * Builds the main statistics screen from a StatsViewModel in one pass inside the constructor. The
 * screen stacks, in this order, a line chart of fac simile errors with two average values, a bar
 * chart of completion per argument, a bar chart of errors per argument, and a summary table, all
 * inside a scroll view. The page title is bound to the view model. The labels and table cells copy
 * the view model's values into text when they are built. Both bar charts respond to a tap by
 * running OpenDetailsCommand with the matching EStatsType, the same enum StatsDetailsPage takes to
 * choose its charts. The summary table pairs ArgumentsName, ArgumentsCompletionEntries,
 * ArgumentsPercentageErrorEntries and LessonList by position.
 */
using Microcharts;
using Microcharts.Forms;
using PriviMex.Util;
using PriviMex.ViewModels;
using Xamarin.Forms;
using PriviMex.Model.Entities;
using FFImageLoading.Forms;

namespace PriviMex.Pages
{
    public class StatsPage : BasePage
    {
        const string RecapLabelText = "Riepilogo";
        const string ArgumentLabelText = "Argomento";

        /// <summary>
        /// Short column headers for the summary table; they point back to the "(1)" and "(2)"
        /// suffixes in the titles of the completion and error chart cards.
        /// </summary>
        const string FirstColumnTitle = "(1)";
        const string SecondColumnTitle = "(2)";

        const string PercentCompletionLabelText = "Percentuale di completamento (1)";
        const string PercentErrorLabelText = "Percentuale di errori (2)";
        const string FacSimileErrorLabelText = "Errori nelle schede Fac Simile";
        const string AverageLast30FacSimileErrorLabelText = "Media errori ultime 30 schede Fac Simile: ";
        const string AverageFacSimileErrorLabelText = "Media errori totale schede Fac Simile: ";

        /// <summary>
        /// Null if the binding context is not a StatsViewModel. Every Make method dereferences it,
        /// so the binding context must be set before they run, as the constructor does.
        /// </summary>
        StatsViewModel ViewModel => BindingContext as StatsViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatsPage"/> class.
        /// </summary>
        public StatsPage(StatsViewModel viewModel)
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);
            BindingContext = viewModel;
            // Only the title is bound, so it follows later changes to the view model's Title.
            this.SetBinding(TitleProperty, nameof(ViewModel.Title));

            // All four cards are built before the layout so that the stack's Children initializer
            // can list them, and that list fixes their order on screen.
            var facSimileErrorLineChart = MakeFacSimileErrorChart();
            var argumentsCompletionCardView = MakeArgumentsCompletionCardView();
            var argumentsErrorCardView = MakeArgumentsPercentageErrorCardView();
            var summaryCardView = MakeSummaryCardView();

            var pageContent = new ScrollView()
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };

            var stackLayout = new StackLayout()
            { 
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Children = { facSimileErrorLineChart, argumentsCompletionCardView , argumentsErrorCardView, summaryCardView }};

            pageContent.Content = stackLayout;

            Content = pageContent;
        }

        /// <summary>
        /// Wraps the summary grid in a card with a bold heading and a separator line, the same card
        /// shape used for the charts.
        /// </summary>
        Views.CardView MakeSummaryCardView()
        {
            var summaryTable = MakeSummaryTable();
            return new Views.CardView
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
                            new Label { Text = RecapLabelText, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center,TextColor=Color.FromHex("#000000") },
                            Graphics.MakeLine(),
                            summaryTable
                        }
                }
            };
        }

        /// <summary>
        /// Builds a header row plus one row per argument. The argument column takes 0.7 of the star
        /// width and each percentage column takes 0.15, so a grid 400 units wide splits into 280,
        /// 60 and 60.
        /// </summary>
        Grid MakeSummaryTable()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });

            // One header row plus one row per name, so three arguments give four rows, numbered 0
            // to 3.
            grid.RowDefinitions.Add(new RowDefinition());
            foreach (var item in ViewModel.ArgumentsName)
                grid.RowDefinitions.Add(new RowDefinition());

            grid.Children.Add(new Label { Text = ArgumentLabelText, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#000000") }, 0, 0);
            grid.Children.Add(new Label { Text = FirstColumnTitle, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#000000"), HorizontalTextAlignment = TextAlignment.Center }, 1, 0);
            grid.Children.Add(new Label { Text = SecondColumnTitle, TextColor = Color.FromHex("#000000"), VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center }, 2, 0);

            // Row numbers start at 1 because row 0 is the header, and i - 1 is the matching
            // position in the view model's lists.
            var i = 1;
            foreach (var item in ViewModel.ArgumentsName)
            {
                // Alternating stripes: odd rows get one colour and even rows the other. Each box
                // spans all three columns and is added before the row's content, so it is drawn
                // beneath it.
                if (i % 2 != 0)
                {
                    var box = new BoxView { Color = Color.FromHex("#EAEAEA") };
                    grid.Children.Add(box, 0, i);
                    Grid.SetColumnSpan(box, 3);
                }

                else
                {
                    var box = new BoxView { Color = Color.FromHex("#FFFFFF") };
                    grid.Children.Add(box, 0, i);
                    Grid.SetColumnSpan(box, 3);
                }
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5
                };

                // Stays empty when LessonList is null or has no items, so the row still gets an
                // image element but no lesson icon path.
                var iconUri = string.Empty;

                // When LessonList has items it is indexed at the same position as ArgumentsName,
                // so it must then have at least as many items, or the indexer throws.
                if (ViewModel.LessonList != null && ViewModel.LessonList.Count > 0)
                {
                    Lezione lesson = ViewModel.LessonList[i - 1];
                    // The lesson's icon path is joined to the base from BaseUri.GetBaseUri() by
                    // plain string concatenation.
                    iconUri = BaseUri.GetBaseUri() + lesson.Icon;
                }

                stack.Children.Add(new CachedImage()
                {
                    Source = iconUri,
                    WidthRequest = 32,
                    Aspect = Aspect.AspectFit
                });
                // The row label is the 1-based number followed by the name, so row 2 shows "2 - "
                // plus the second argument name.
                stack.Children.Add(new Label { Text = i + " - " + item, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#000000") });

                grid.Children.Add(stack, 0, i);

                // Column 1 shows the completion value and column 2 the error value, each with a
                // percent sign, so a value of 35 becomes "35%". Both lists must have at least as
                // many items as ArgumentsName.
                grid.Children.Add(new Label { Text = ViewModel.ArgumentsCompletionEntries[i - 1].Value.ToString() + "%", TextColor = Color.FromHex("#000000"), VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center }, 1, i);
                grid.Children.Add(new Label { Text = ViewModel.ArgumentsPercentageErrorEntries[i - 1].Value.ToString() + "%", TextColor = Color.FromHex("#000000"), VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center }, 2, i);
                i++;
            }

            return grid;
        }

        Views.CardView MakeArgumentsCompletionCardView()
        {
            // The scale is fixed from 0 to 100 so that bar heights read as percentages and are not
            // rescaled to the largest value.
            var barChart = new BarChart()
            {
                Entries = ViewModel.ArgumentsCompletionEntries,
                LabelTextSize = 20,
                MinValue = 0,
                MaxValue = 100
            };

            var chartView = new ChartView()
            {
                Chart = barChart,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 200
            };

            // Tapping the chart runs OpenDetailsCommand with EStatsType.Completion; the error
            // chart does the same with EStatsType.Error.
            chartView.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = ViewModel.OpenDetailsCommand,
                CommandParameter = EStatsType.Completion
            }); ;

            return new Views.CardView
            {
                Margin = new Thickness(5,5),
                Padding = new Thickness(0,5),
                Content = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5,
                    Children =
                        {
                            new Label
                            {
                                Text = PercentCompletionLabelText,
                                HorizontalTextAlignment = TextAlignment.Center,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.FromHex("#000000"),
                            },
                            Graphics.MakeLine(),
                            chartView
                        }
                }
            };
        }

        /// <summary>
        /// Same card as the completion one, but over ArgumentsPercentageErrorEntries, with larger
        /// labels and the error type as the tap parameter.
        /// </summary>
        Views.CardView MakeArgumentsPercentageErrorCardView()
        {
            var barChart = new BarChart()
            {
                Entries = ViewModel.ArgumentsPercentageErrorEntries,
                LabelTextSize = 30,
                MinValue = 0,
                MaxValue = 100
            };

            var chartView = new ChartView()
            {
                Chart = barChart,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 200
            };

            chartView.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = ViewModel.OpenDetailsCommand,
                CommandParameter = EStatsType.Error
            });

            return new Views.CardView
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
                                Text = PercentErrorLabelText,
                                HorizontalTextAlignment = TextAlignment.Center,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.FromHex("#000000"),
                            },
                            Graphics.MakeLine(),
                            chartView
                        }
                }
            };
        }

        /// <summary>
        /// Line chart of FacSimileErrorEntries with straight segments between points, followed by
        /// two text lines that append the view model's two average values to their captions. Unlike
        /// the bar charts, it has no tap handler and no fixed scale.
        /// </summary>
        Views.CardView MakeFacSimileErrorChart()
        {
            var lineChart = new LineChart()
            {
                Entries = ViewModel.FacSimileErrorEntries,
                LabelTextSize = 30,
                LineMode = LineMode.Straight
            };

            var chartView = new ChartView()
            {
                Chart = lineChart,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 200
            };

            var cardView = new Views.CardView
            {
                Margin = new Thickness(5,5),
                Padding = new Thickness(0,5),
                Content = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5,
                    Children =
                    {
                        new Label
                        {
                            Text = FacSimileErrorLabelText,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontAttributes = FontAttributes.Bold,
                            TextColor = Color.FromHex("#000000"),
                        },
                        Graphics.MakeLine(),
                        chartView,
                        Graphics.MakeLine(),
                        new Label
                        {
                            Text = AverageLast30FacSimileErrorLabelText + ViewModel.Last50FacSimileErrorAvg.ToString(),
                            Margin = new Thickness(5,0,5,0),
                            TextColor = Color.FromHex("#000000")
                        },
                        new Label {
                            Text = AverageFacSimileErrorLabelText + ViewModel.TotalFacSimileErrorAvg.ToString(),
                            Margin= new Thickness(5,0,5,0),
                            TextColor = Color.FromHex("#000000")
                        }
                    }
                }
            };

            return cardView;
        }
    }
}
