/*
 * Builds a card for one AulaRoom with three columns: a round icon, a date column (weekday, day
 * number, month) and a details column (title, separator line, start time, venue, trainer). The
 * constructor first creates the labels empty and arranges them, then fills them from the room
 * through the Set methods, and only then assigns the finished layout as Content. Venue and trainer
 * rows hide themselves when their value is null or empty. The start-time row is created hidden and
 * is turned visible by SetStartLesson. The room's session id is kept on the card so code holding
 * the card can tell which session it stands for.
 */
using System;
using PriviMex.Services;
using PriviMex.Util;
using Xamarin.Essentials;
using Xamarin.Forms;

using Device = Xamarin.Forms.Device;
using FontAttributes = Xamarin.Forms.FontAttributes;
using Label = Xamarin.Forms.Label;
using TextAlignment = Xamarin.Forms.TextAlignment;

namespace PriviMex.Views.PopupContentView
{
    public class AulaRoomCardView : CardView
    {
        /// <summary>
        /// Public read, private write; assigned once in the constructor and not changed afterwards.
        /// </summary>
        public string _sessionId { get; private set; }

        #region Contenuto card

        // titolo lezione
        private Label _text;
        // weekday
        private Label _weekday;
        // day
        private Label _day;
        // month
        private Label _month;
        // sede in cui si svolge la lezione
        private Label _sede;
        // formatore che terrà la lezione
        private Label _formatore;
        // orario di inizio lezione
        private Label _lessonStartTime;

        private Image _eventImage;

        // container della card
        private StackLayout _frameContainer;

        #endregion


        /// <summary>
        /// Restituisce la card associata al parametro.
        /// </summary>
        /// <param name="room">Evento su cui costruire la card.</param>
        public AulaRoomCardView(AulaRoom room)
        {
            // id di riferimento in caso di adesione e conferma
            _sessionId = room.AulaSessionId;

            // Title is bold and one point smaller than the platform's default label size.
            _text = new Label
            {
                FontSize = Device.GetNamedSize(Xamarin.Forms.NamedSize.Default, typeof(Label)) - 1,
                TextColor = Color.FromHex("#000000"),
                FontAttributes = FontAttributes.Bold
            };

            _weekday = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };

            // The day number uses a fixed size of 24 so it stands out over the weekday and month
            // labels around it.
            _day = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = 24
            };

            _month = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#000000"),
                HorizontalTextAlignment = TextAlignment.Center
            };

            // Venue and trainer use the default label size minus two, smaller than the title.
            _sede = new Label
            {
                FontSize = Device.GetNamedSize(Xamarin.Forms.NamedSize.Default, typeof(Label)) -2,
                TextColor = Color.FromHex("#000000"),
            };

            _formatore = new Label
            {
                FontSize = Device.GetNamedSize(Xamarin.Forms.NamedSize.Default, typeof(Label)) -2,
                TextColor = Color.FromHex("#000000"),
            };

            // Created hidden; the constructor always calls SetStartLesson, which makes it visible,
            // so every constructed card shows the time.
            _lessonStartTime = new Label
            {
                IsVisible = false,
                FontSize = Device.GetNamedSize(Xamarin.Forms.NamedSize.Default, typeof(Label)) -1,
                TextColor = Color.FromHex("#000000")
            };

            // The icon has a fixed 45 by 45 request, so the first column keeps the same width on
            // every card.
            _eventImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 45,
                WidthRequest = 45,
            };

            // Horizontal row of three parts: the icon, the date column with a minimum width of 48,
            // and the details column, which fills and expands into the remaining width.
            _frameContainer = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    _eventImage,
                    new StackLayout()
                    {
                        Orientation=StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Center,
                        MinimumWidthRequest = 48,
                        Children =
                        {
                            _weekday,
                            _day,
                            _month
                        }
                    },
                    new StackLayout()
                    {
                        Orientation=StackOrientation.Vertical,
                        HorizontalOptions= LayoutOptions.FillAndExpand,
                        Spacing=5,
                        Children =
                        {
                            _text,
                            Graphics.MakeLine(),
                            _lessonStartTime,
                            _sede,
                            _formatore
                        }
                    }
                }
            };

            // margini e bordi
            Margin = new Thickness(5, 5);
            // Margin spaces cards apart from each other; Padding keeps the content off the card's
            // edges.
            Padding = new Thickness(10, 10);

            // setting di card
            SetLessonTitle(room.LessonTitle);
            // The Set calls run after every label exists, since each one writes into a label
            // created above.
            SetSede(room.Sede);
            SetFormatore(room.Formatore);
            // DateTime is a value type, so unlike venue and trainer there is no empty case here
            // and the date column is always filled.
            SetStartLesson(room.StartTime);
            SetImage();

            Content = _frameContainer;
        }

        /// <summary>
        /// Sede della lezione.
        /// </summary>
        /// <param name="sede">Sede in cui verrà svolta la lezione.</param>
        private void SetSede(string sede)
        {
            // On null or empty input the label's text is never set and the label is hidden instead
            // of showing a bare "Lezione presso: " prefix.
            if (!string.IsNullOrEmpty(sede))
                _sede.Text = "Lezione presso: " + sede;
            else
                _sede.IsVisible = false;
        }

        /// <summary>
        /// Formatore della lezione.
        /// </summary>
        /// <param name="formatore">Formatore della lezione.</param>
        private void SetFormatore(string formatore)
        {
            // Same rule as the venue: null or empty hides the row, otherwise the name follows a
            // fixed prefix.
            if (!string.IsNullOrEmpty(formatore))
                _formatore.Text = "Formatore : " + formatore;
            else
                _formatore.IsVisible = false;
        }

        /// <summary>
        /// Data e ora d'inizio della lezione.
        /// </summary>
        /// <param name="lessonStartTime">Data e ora d'inizio della lezione.</param>
        private void SetStartLesson(DateTime lessonStartTime)
        {
            // The "ddd" format gives the abbreviated weekday name in the current culture, which is
            // then passed through StringUtil.UppercaseFirst.
            _weekday.Text = StringUtil.UppercaseFirst(lessonStartTime.ToString("ddd"));
            // Day of month with no padding, e.g. the 5th gives "5".
            _day.Text = lessonStartTime.Day.ToString();
            // Month number from 1 to 12 is passed to DateUtil.ToMonthString for the displayed
            // text.
            _month.Text = DateUtil.ToMonthString(lessonStartTime.Month);

            _lessonStartTime.IsVisible = true;
            // Hour and minute each go through DateUtil.AdjustMinutesAndHours and are joined with
            // ":"; for 9:05 the text is "Ore: " + result for 9 + ":" + result for 5.
            _lessonStartTime.Text = "Ore: " + DateUtil.AdjustMinutesAndHours(lessonStartTime.Hour) + ":" + DateUtil.AdjustMinutesAndHours(lessonStartTime.Minute);
        }

        /// <summary>
        /// Titolo della lezione.
        /// </summary>
        /// <param name="lessonTitle">Titolo della lezione.</param>
        private void SetLessonTitle(string lessonTitle)
        {
            _text.Text = lessonTitle;
        }

        private void SetImage()
        {
            // The same image name is resolved for every card; the room's data does not affect
            // which icon is shown.
            _eventImage.Source = MediaService.ResolveOSImagePath("ic_dravofen_meet_tonda.png");
        }
    }
}
