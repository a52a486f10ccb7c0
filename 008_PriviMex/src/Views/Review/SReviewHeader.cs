/*
 * Holds the strings for a review result, then Build turns them into a header view with three
 * stacked rows: a timer icon with the elapsed time and a share icon, a SkiaSharp canvas drawing
 * the result with a comment under it, and three headed counts of wrong, right and jumped sheets.
 * Set the properties before calling Build, because the labels get their text once at build time
 * and later property changes do not reach them. The canvas is different: its paint handler reads
 * the result and its colour on every redraw, so changes to those two after Build appear on the
 * next repaint.
 */
using PriviMex.Services;
using PriviMex.ViewModels;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using FFImageLoading.Forms;
using System;

namespace PriviMex.Views.Review {
    public class SReviewHeader {
        /// <summary>
        /// Icon file names, turned into platform image sources by MediaService.ResolveOSImagePath
        /// when Build runs.
        /// </summary>
        private const string TimerIconPath = "ic_timer.png";
        private const string ShareIconPath = "ic_facebook.png";

        /// <summary>
        /// Fixed headings shown in the bottom area, each above its matching count.
        /// </summary>
        private const string WrongSheetsText = "SBAGLIATE";
        private const string RightSheetsText = "GIUSTE";
        private const string JumpedSheetsText = "SALTATE";

        /// <summary>
        /// Backing fields, read by Build and by the canvas paint handler.
        /// </summary>
        private string _elapsedTime;
        private string _result;
        private string _resultTextColor;
        private string _comment;
        private string _right;
        private string _jumped;
        private string _wrong;

        public string ElapsedTime {
            get => _elapsedTime;
            set => _elapsedTime = value;
        }

        public string Result {
            get => _result;
            set => _result = value;
        }

        /// <summary>
        /// Parsed with SKColor.Parse on each canvas paint, so it must hold a colour string that
        /// method accepts, such as "#RRGGBB".
        /// </summary>
        public string ResultTextColor {
            get => _resultTextColor;
            set => _resultTextColor = value;
        }

        public string Comment {
            get => _comment;
            set => _comment = value;
        }

        public string RightAnswers {
            get => _right;
            set => _right = value;
        }

        public string JumpedAnswers {
            get => _jumped;
            set => _jumped = value;
        }

        public string WrongAnswers {
            get => _wrong;
            set => _wrong = value;
        }

        /// <summary>
        /// Build layout with ViewModel references.
        /// </summary>
        /// <param name="viewModel"></param>
        public View Build(SheetReviewViewModel viewModel) {
            // Three auto-height rows that hold the upper, middle and lower areas at rows 0, 1 and
            // 2.
            var frame = new Grid {
                RowSpacing = 12,
                RowDefinitions = {
                    new RowDefinition
                        {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition
                        {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition
                        {Height = new GridLength(1, GridUnitType.Auto)}
                },

                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(3, 3),
                BackgroundColor = Color.FromHex("#004E90")
            };

            /** Upper area (timer ~ elapsed time) **/
            var upperArea = new Grid {
                RowDefinitions = {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                },

                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(0.5, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.5, GridUnitType.Star)}
                }
            };

            /** Timer Box Start */
            CachedImage timerIcon = new CachedImage {
                Source = MediaService.ResolveOSImagePath(TimerIconPath),
                HeightRequest = 30,
                Aspect = Aspect.AspectFit
            };

            // Takes the elapsed time as it is now; a later change to ElapsedTime does not update
            // this label.
            Label elapsedTime = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF"),

                Text = _elapsedTime
            };

            // Timer icon and time go side by side in the left half of the upper area.
            upperArea.Children.Add(new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Orientation = StackOrientation.Horizontal,
                Spacing = 3,

                Children = {timerIcon, elapsedTime}
            }, 0, 0);

            /* Share Button */
            CachedImage shareIcon = new CachedImage {
                Source = MediaService.ResolveOSImagePath(ShareIconPath),
                HeightRequest = 30,
                Aspect = Aspect.AspectFit,

                GestureRecognizers = {
                    new TapGestureRecognizer {Command = viewModel.ShareSheetCommand}
                }
            };

            // EndAndExpand pushes the share icon to the right edge of the right half; tapping it
            // runs the view model's ShareSheetCommand.
            upperArea.Children.Add(new StackLayout {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Orientation = StackOrientation.Horizontal,
                Spacing = 3,

                Children = {shareIcon}
            }, 1, 0);

            /** Middle area **/
            var middleArea = new Grid {
                RowDefinitions = {
                    new RowDefinition {Height = new GridLength(0.5, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(0.5, GridUnitType.Auto)}
                },

                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            // The AutomationId takes the result text as it is at build time, while the drawn text
            // is read again on each paint.
            var canvasView = new SKCanvasView {
                HeightRequest = 120,
                AutomationId = _result
            };

            // The view does not draw the text itself; this handler paints it whenever the surface
            // is invalidated.
            canvasView.PaintSurface += OnResultMessageCanvasViewPaintSurface;

            var resultMessageComment = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF"),
                AutomationId = "ResultMessageComment",
                Text = _comment
            };

            // The canvas sits on row 0 and the comment label under it on row 1.
            middleArea.Children.Add(canvasView, 0, 0);
            middleArea.Children.Add(resultMessageComment, 0, 1);

            /** Bottom area **/
            var lowerArea = new Grid {
                RowDefinitions = {
                    new RowDefinition {Height = new GridLength(0.5, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(0.5, GridUnitType.Star)}
                },

                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.34, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)}
                }
            };

            // Count labels take their text once here, like the other labels.
            var wrongLabel = new Label {
                Text = _wrong,

                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF")
            };

            var rightLabel = new Label {
                AutomationId = "SheetRightNumberLabel",
                Text = _right,

                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF")
            };

            var jumpedLabel = new Label {
                Text = _jumped,

                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF")
            };

            var wrongLeaderLabel = new Label {
                Text = WrongSheetsText,

                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF")
            };

            var rightLeaderLabel = new Label {
                Text = RightSheetsText,

                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF")
            };

            var jumpedLeaderLabel = new Label {
                Text = JumpedSheetsText,

                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FFFFFF")
            };

            // Headings go in row 0 and counts in row 1, with the same column order (wrong, right,
            // jumped), so each count sits under its heading.
            lowerArea.Children.Add(wrongLeaderLabel, 0, 0);
            lowerArea.Children.Add(rightLeaderLabel, 1, 0);
            lowerArea.Children.Add(jumpedLeaderLabel, 2, 0);
            lowerArea.Children.Add(wrongLabel, 0, 1);
            lowerArea.Children.Add(rightLabel, 1, 1);
            lowerArea.Children.Add(jumpedLabel, 2, 1);

            frame.Children.Add(upperArea, 0, 0);
            frame.Children.Add(middleArea, 0, 1);
            frame.Children.Add(lowerArea, 0, 2);

            return frame;
        }

        /// <summary>
        /// Draws the result text scaled to 85% of the canvas width and centred, first as a coloured
        /// fill and then with a thin white outline over it.
        /// </summary>
        private void OnResultMessageCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args) {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;
            // Clear() with no colour clears to transparent, so the header's blue background shows
            // around the text.
            canvas.Clear();

            string text = _result;

            // Look for text size for ResultString
            var paint = new SKPaint {
                Style = SKPaintStyle.Fill,
                FakeBoldText = true,
                Color = SKColor.Parse(_resultTextColor)
            };

            // Measures the text at the paint's default size to get a ratio for scaling.
            float textWidth = paint.MeasureText(text);
            // Text width grows linearly with size, so scaling by target/measured hits the target
            // width. With the default size 12, a measured width of 60 and a canvas 400 pixels
            // wide, the size becomes 0.85 × 400 × 12 / 60 = 68, and the text is about 340 pixels
            // wide.
            paint.TextSize = 0.85f * info.Width * paint.TextSize / textWidth;

            // Find the text bounds
            var textBounds = new SKRect();
            // Gets the glyph bounds at the new size, relative to the baseline origin, so both
            // offsets can be based on the visible ink rather than the advance width.
            paint.MeasureText(text, ref textBounds);

            // Calculate offsets 
            float x = info.Width / 2 - textBounds.MidX;
            // Glyph tops above the baseline are negative, so MidY is usually negative and y moves
            // the baseline down. With a height of 120 and bounds from −50 to 0, MidY is −25 and
            // the baseline lands at 85, centring the glyphs vertically.
            float y = info.Height / 2 - textBounds.MidY;

            // Draw Result Type
            canvas.DrawText(text, x, y, paint);

            // Add Text Border
            paint.Style = SKPaintStyle.Stroke;
            // The same paint is reused at the same position, so the outline lines up exactly with
            // the fill. It is drawn second so it lies on top.
            paint.StrokeWidth = 0.5f;
            // The white outline replaces the result colour for this pass only, because the fill
            // has already been drawn.
            paint.Color = SKColors.White;

            canvas.DrawText(text, x, y, paint);
        }
    }
}
