/*
 * Builds one horizontal row describing a wrong answer: an optional thumbnail, then a vertical
 * stack holding an optional bold answer text and a sentence of the form "Hai risposto <given>,
 * invece è <right>", with the right answer in bold and any comment appended. The public Image is
 * created in every case but is added to the row only when it differs from the question's image.
 */
namespace PriviMex.Views.Review {
    using FFImageLoading.Forms;
    using PriviMex.ViewModels;
    using System;
    using Xamarin.Forms;

    public class SReviewWrongAnswer : StackLayout {
        private const string YouAnsweredText = "Hai risposto ";
        private const string InsteadIsText = ", invece è ";

        public CachedImage Image;

        public SReviewWrongAnswer(WrongAnswerItem wrongAnswer, string questionImageSource) {
            Orientation = StackOrientation.Horizontal;
            Spacing = 5;
            Padding = new Thickness(3);

            Image = new CachedImage {
                Source = wrongAnswer.ImageSource,
                Aspect = Aspect.AspectFit,
                WidthRequest = 60
            };

            var label = new Label {
                Text = wrongAnswer.Text,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#000000")
            };

            var label2 = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };
            var formattedString = new FormattedString();
            formattedString.Spans.Add(new Span { Text = YouAnsweredText });
            formattedString.Spans.Add(new Span { Text = wrongAnswer.GetAnswerDone() });
            formattedString.Spans.Add(new Span { Text = InsteadIsText });
            formattedString.Spans.Add(new Span { Text = wrongAnswer.GetAnswerRight(), FontAttributes = FontAttributes.Bold });
            // The comment is appended only when present, after ". ", so given "A", right "B" and
            // comment "X" the sentence reads "Hai risposto A, invece è B. X".
            if (!string.IsNullOrEmpty(wrongAnswer.CommentText))
                formattedString.Spans.Add(new Span { Text = ". " + wrongAnswer.CommentText });
            label2.FormattedText = formattedString;

            // The thumbnail is skipped when the answer has no image or uses the same source as the
            // question, so the picture already shown for the question is not repeated.
            if (!wrongAnswer.ImageSource.Equals(string.Empty) && !wrongAnswer.ImageSource.Equals(questionImageSource))
                Children.Add(Image);
            StackLayout sl = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Spacing = 5, BackgroundColor = Color.Transparent };
            // The bold answer text appears only in double mode and only when it is not empty.
            if (wrongAnswer.IsDoubleMode && wrongAnswer.Text != String.Empty)
                sl.Children.Add(label);
            sl.Children.Add(label2);
            Children.Add(sl);
        }
    }
}
