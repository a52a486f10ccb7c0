/*
 * Builds one horizontal row for a wrongly answered question: a thumbnail when the question has an
 * image, followed by its text in bold.
 */
namespace PriviMex.Views.Review {
    using FFImageLoading.Forms;
    using PriviMex.ViewModels;
    using System;
    using Xamarin.Forms;

    public class SReviewWrongQuestion : StackLayout {
        public CachedImage Image;
        public SReviewWrongQuestion(WrongQuestionItem question, bool isRightToLeft) {
            Orientation = StackOrientation.Horizontal;
            Spacing = 5;
            Padding = new Thickness(3, 3);

            Image = new CachedImage {
                Source = question.ImageSource,
                Aspect = Aspect.AspectFit,
                WidthRequest = 60
            };

            RTLLabel label = new RTLLabel {
                Text = question.Text,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                IsRightToLeft = isRightToLeft,
                HorizontalOptions = isRightToLeft ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#000000")
            };

            // The image is always created but added only when ImageSource is non-empty.
            if (!question.ImageSource.Equals(string.Empty))
                Children.Add(Image);
            Children.Add(label);
        }
    }
}
