/*
 * Renders one agenda entry as a card inside a Xamarin.Forms list. The card shows an event image, a
 * weekday/day/month column and a details column with the time range or title, notes, lesson hour,
 * location, trainer, instructor, vehicle and an invite-status button. Values arrive through
 * two-way bindable properties, and one PropertyChanged handler set up in the constructor sends
 * each changed property to a Set method that rewrites or hides the matching label. Each Set method
 * reads the current values of several properties, so what is shown depends on the order in which
 * the bindings deliver them.
 */
using PriviMex.AgendaGuide;
using PriviMex.Util;
using System;
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SAgendaViewCell : ViewCell
    {
        #region Bindable properties

        /// <summary>
        /// Each bindable property below pairs a static BindableProperty with a name constant and a
        /// CLR wrapper; the PropertyChanged handler matches on these name constants, so a
        /// property's name and its constant must stay in step.
        /// </summary>
        public static readonly BindableProperty FormatoreProperty = BindableProperty.Create(
           propertyName: FormatorePropertyName,
           returnType: typeof(string),
           declaringType: typeof(SAgendaViewCell),
           defaultValue: null,
           defaultBindingMode: BindingMode.TwoWay);

        public const string FormatorePropertyName = "Formatore";

        public string Formatore
        {
            get { return (string)GetValue(FormatoreProperty); }
            set { SetValue(FormatoreProperty, value); }
        }

        public static readonly BindableProperty SedeProperty = BindableProperty.Create(
            propertyName: SedePropertyName,
            returnType: typeof(string),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public const string SedePropertyName = "Sede";

        public string Sede
        {
            get { return (string)GetValue(SedeProperty); }
            set { SetValue(SedeProperty, value); }
        }

        /// <summary>
        /// Duration is in minutes: SetText adds it to StartTime with AddMinutes, and zero means no
        /// time range is drawn.
        /// </summary>
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(
            propertyName: DurationPropertyName,
            returnType: typeof(int),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay);

        public const string DurationPropertyName = "Duration";

        public int Duration
        {
            get { return (int)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public static readonly BindableProperty NotesProperty = BindableProperty.Create(
               propertyName: NotesPropertyName,
               returnType: typeof(string),
               declaringType: typeof(SAgendaViewCell),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay);

        public const string NotesPropertyName = "Notes";

        public string Notes
        {
            get { return (string)GetValue(NotesProperty); }
            set { SetValue(NotesProperty, value); }
        }

        public static readonly BindableProperty PostiLiberiInAulaProperty = BindableProperty.Create(
         propertyName: PostiLiberiInAulaPropertyName,
         returnType: typeof(int),
         declaringType: typeof(SAgendaViewCell),
         defaultValue: 0,
         defaultBindingMode: BindingMode.TwoWay);

        public const string PostiLiberiInAulaPropertyName = "PostiLiberiInAula";

        public int PostiLiberiInAula
        {
            get { return (int)GetValue(PostiLiberiInAulaProperty); }
            set { SetValue(PostiLiberiInAulaProperty, value); }
        }

        /// <summary>
        /// The default of -1 is the value SetInviteStatus treats as "no invite", so the button
        /// stays hidden until a real status is bound.
        /// </summary>
        public static readonly BindableProperty InviteStatusProperty = BindableProperty.Create(
          propertyName: InviteStatusPropertyName,
          returnType: typeof(int),
          declaringType: typeof(SAgendaViewCell),
          defaultValue: -1,
          defaultBindingMode: BindingMode.TwoWay);

        public const string InviteStatusPropertyName = "InviteStatus";

        public int InviteStatus
        {
            get { return (int)GetValue(InviteStatusProperty); }
            set { SetValue(InviteStatusProperty, value); }
        }

        /// <summary>
        /// SetStartLesson treats DateTime.MinValue as "no lesson start time" and hides the hour
        /// label in that case.
        /// </summary>
        public static readonly BindableProperty LessonStartTimeProperty = BindableProperty.Create(
            propertyName: LessonStartTimePropertyName,
            returnType: typeof(DateTime),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public const string LessonStartTimePropertyName = "LessonStartTime";

        public DateTime LessonStartTime
        {
            get { return (DateTime)GetValue(LessonStartTimeProperty); }
            set { SetValue(LessonStartTimeProperty, value); }
        }

        public static readonly BindableProperty LessonTitleProperty = BindableProperty.Create(
            propertyName: LessonTitlePropertyName,
            returnType: typeof(string),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public const string LessonTitlePropertyName = "LessonTitle";

        public string LessonTitle
        {
            get { return (string)GetValue(LessonTitleProperty); }
            set { SetValue(LessonTitleProperty, value); }
        }

        public static readonly BindableProperty ImageEventProperty = BindableProperty.Create(
            propertyName: ImageEventPropertyName,
            returnType: typeof(string),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public const string ImageEventPropertyName = "ImageEvent";

        public string ImageEvent
        {
            get { return (string)GetValue(ImageEventProperty); }
            set { SetValue(ImageEventProperty, value); }
        }

        /// <summary>
        /// Only EMeetingIsRunning.Iniziato is checked, in SetInviteStatus; any other value lets
        /// InviteStatus pick the button style.
        /// </summary>
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(
            propertyName: IsRunningPropertyName,
            returnType: typeof(EMeetingIsRunning),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public const string IsRunningPropertyName = "IsRunning";

        public EMeetingIsRunning IsRunning
        {
            get { return (EMeetingIsRunning)GetValue(IsRunningProperty); }
            set { SetValue(IsRunningProperty, value); }
        }

        public static readonly BindableProperty IsLessonOnlyInDrivingShoolProperty = BindableProperty.Create(
            propertyName: IsLessonOnlyInDrivingShoolPropertyName,
            returnType: typeof(bool),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

        public const string IsLessonOnlyInDrivingShoolPropertyName = "IsLessonOnlyInDrivingShool";

        public bool IsLessonOnlyInDrivingShool
        {
            get { return (bool)GetValue(IsLessonOnlyInDrivingShoolProperty); }
            set { SetValue(IsLessonOnlyInDrivingShoolProperty, value); }
        }

        /// <summary>
        /// TipoEvento has no branch in the PropertyChanged handler; it is only read by
        /// SetDayAndMonth to choose between StartTime and LessonStartTime.
        /// </summary>
        public static readonly BindableProperty TipoEventoProperty = BindableProperty.Create(
            propertyName: TipoEventoPropertyName,
            returnType: typeof(ETipoEvento),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public const string TipoEventoPropertyName = "TipoEvento";

        public ETipoEvento TipoEvento
        {
            get { return (ETipoEvento)GetValue(TipoEventoProperty); }
            set { SetValue(TipoEventoProperty, value); }
        }

        /// <summary>
        /// AulaSessionId, PostiLiberiInAula and IsLessonOnlyInDrivingShool have no handler branch
        /// either; they only reach the UI through the AulaRoom built as the button's
        /// CommandParameter.
        /// </summary>
        public static readonly BindableProperty AulaSessionIdProperty = BindableProperty.Create(
            propertyName: AulaSessionIdPropertyName,
            returnType: typeof(string),
            declaringType: typeof(SAgendaViewCell),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public const string AulaSessionIdPropertyName = "AulaSessionId";

        public string AulaSessionId
        {
            get { return (string)GetValue(AulaSessionIdProperty); }
            set { SetValue(AulaSessionIdProperty, value); }
        }

        /// <summary>
        /// The default DateTime.UtcNow is evaluated once, when the static field is initialised, so
        /// every cell that never receives a StartTime shares that same instant.
        /// </summary>
        public static readonly BindableProperty StartTimeProperty = BindableProperty.Create(
          propertyName: StartTimePropertyName,
          returnType: typeof(DateTime),
          declaringType: typeof(SAgendaViewCell),
          defaultValue: DateTime.UtcNow,
          defaultBindingMode: BindingMode.TwoWay);

        public const string StartTimePropertyName = "StartTime";

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        /// <summary>
        /// The default Vehicle is a single instance created with the static field and shared by
        /// every cell that never gets its own Vehicle.
        /// </summary>
        public static readonly BindableProperty VehicleProperty = BindableProperty.Create(
          propertyName: VehiclePropertyName,
          returnType: typeof(Vehicle),
          declaringType: typeof(SAgendaViewCell),
          defaultValue: new Vehicle(),
          defaultBindingMode: BindingMode.TwoWay);

        public const string VehiclePropertyName = "Vehicle";

        public Vehicle Vehicle
        {
            get { return (Vehicle)GetValue(VehicleProperty); }
            set { SetValue(VehicleProperty, value); }
        }

        /// <summary>
        /// Like Vehicle, the default Instructor is one shared instance, so the property is non-null
        /// unless null is bound explicitly.
        /// </summary>
        public static readonly BindableProperty InstructorProperty = BindableProperty.Create(
          propertyName: InstructorPropertyName,
          returnType: typeof(Instructor),
          declaringType: typeof(SAgendaViewCell),
          defaultValue: new Instructor(),
          defaultBindingMode: BindingMode.TwoWay);

        public const string InstructorPropertyName = "Instructor";

        public Instructor Instructor
        {
            get { return (Instructor)GetValue(InstructorProperty); }
            set { SetValue(InstructorProperty, value); }
        }

        #endregion Bindable properties

        /// <summary>
        /// The labels below are built once per cell and then only updated by the Set methods; a
        /// recycled cell keeps whatever a previous binding left unless a new change event
        /// overwrites it.
        /// </summary>
        private Label _weekday;
        private Label _day;
        private Label _month;
        private Label _text;
        private Label _notes;
        private Label _instructor;
        private Label _sede;
        private Label _formatore;
        private Label _vehicle;
        private Label _lessonStartTime;
        private Image _eventImage;
        private StackLayout _frameContainer;
        /// <summary>
        /// Unlike the other controls this button is a public field, so code outside the cell can
        /// reach it directly.
        /// </summary>
        public Button _inviteStatusButton;

        /// <summary>
        /// Builds the control tree once, wraps it in a CardView, and subscribes the PropertyChanged
        /// dispatcher that keeps the labels in step with the bindable properties.
        /// </summary>
        public SAgendaViewCell()
        {
            _weekday = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };

            _day = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = 24
            };

            _month = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#000000"),
                HorizontalTextAlignment = TextAlignment.Center
            };

            // _text is written by two methods, SetText (time range) and SetLessonTitle (title), so
            // whichever runs last decides what this bold line shows.
            _text = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) - 1,
                TextColor = Color.FromHex("#000000"),
                FontAttributes = FontAttributes.Bold
            };

            // The secondary labels use the platform's Small named size minus 2, one point smaller
            // than _text and _lessonStartTime, which use Small minus 1.
            _notes = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) - 2,
                TextColor = Color.FromHex("#000000")
            };

            _instructor = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) - 2,
                TextColor = Color.FromHex("#000000")
            };

            _sede = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) - 2,
                TextColor = Color.FromHex("#000000")
            };

            _formatore = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) - 2,
                TextColor = Color.FromHex("#000000")
            };

            _vehicle = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) - 2,
                TextColor = Color.FromHex("#000000")
            };

            // Hidden at first; SetStartLesson shows it only once a LessonStartTime other than
            // DateTime.MinValue arrives.
            _lessonStartTime = new Label { IsVisible = false, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) - 1, TextColor = Color.FromHex("#000000") };

            _eventImage = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 45, WidthRequest = 45 };

            // The button starts hidden with status index 0 styling; its CommandParameter here is
            // built while every property still holds its default, and _inviteStatusButton_Clicked
            // replaces it with current values.
            _inviteStatusButton = new Button
            {
                IsVisible = false,
                IsEnabled = true,
                BorderColor = InviteButtonStatusConfig.StatusButtonColor[0],
                BorderWidth = 2,
                CornerRadius = 8,
                BackgroundColor = Color.White,
                TextColor = InviteButtonStatusConfig.StatusButtonColor[0],
                Text = InviteButtonStatusConfig.InviteStatusText[0],
                CommandParameter = new AulaRoom(AulaSessionId, LessonTitle, LessonStartTime, PostiLiberiInAula, Sede, Formatore, IsRunning, IsLessonOnlyInDrivingShool)
            };

            _inviteStatusButton.Clicked += _inviteStatusButton_Clicked;

            // Horizontal card layout: the image on the left, a narrow date column (minimum width
            // 48) in the middle, and a details column that takes the remaining width.
            _frameContainer = new StackLayout
            {
                AutomationId = "AgendaFrameContainer",
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    _eventImage,
                    new StackLayout
                    {
                        Orientation=StackOrientation.Vertical,
                        HorizontalOptions=LayoutOptions.Fill,
                        VerticalOptions=LayoutOptions.Center,
                        MinimumWidthRequest=48,
                        Children =
                        {
                            _weekday,
                            _day,
                            _month
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions=LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 5,
                        Children =
                        {
                            _text,
                            Graphics.MakeLine(),
                            _notes,
                            _lessonStartTime,
                            _sede,
                            _formatore,
                            _instructor,
                            _vehicle,
                            _inviteStatusButton
                        }
                    }
                }
            };

            // The card becomes the cell's View, with a margin of 5 and padding of 10 on each side.
            View = new CardView
            {
                Margin = new Thickness(5, 5),
                Padding = new Thickness(10, 10),
                Content = _frameContainer,
            };

            // Each if is tested on its own rather than as an else-if chain; a single name matches
            // at most one branch, but both InviteStatus and IsRunning lead to SetInviteStatus, and
            // StartTime runs two methods.
            PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == LessonStartTimePropertyName)
                {
                    SetStartLesson();
                }
                if (a.PropertyName == LessonTitlePropertyName)
                {
                    SetLessonTitle();
                }
                if (a.PropertyName == ImageEventPropertyName)
                {
                    SetImage();
                }
                if (a.PropertyName == InviteStatusPropertyName)
                {
                    SetInviteStatus();
                }
                if (a.PropertyName == IsRunningPropertyName)
                {
                    SetInviteStatus();
                }
                if (a.PropertyName == NotesPropertyName)
                {
                    SetNotes();
                }
                if (a.PropertyName == StartTimePropertyName)
                {
                    // The date column is refreshed only here, on a StartTime change, even when it
                    // is drawn from LessonStartTime, so for non-driving events it shows whatever
                    // LessonStartTime held when StartTime last changed.
                    SetDayAndMonth();
                    // SetText runs after SetDayAndMonth and overwrites any title set earlier
                    // whenever Duration is non-zero.
                    SetText();
                }
                if (a.PropertyName == DurationPropertyName)
                {
                    SetText();
                }
                if (a.PropertyName == VehiclePropertyName)
                {
                    SetVehicle();
                }
                if (a.PropertyName == InstructorPropertyName)
                {
                    SetInstructor();
                }
                if (a.PropertyName == SedePropertyName)
                {
                    SetSede();
                }
                if (a.PropertyName == FormatorePropertyName)
                {
                    SetFormatore();
                }
            };
        }

        /// <summary>
        /// Rebuilds the CommandParameter on click, so the AulaRoom carries the values the cell
        /// holds now rather than the defaults captured in the constructor.
        /// </summary>
        private void _inviteStatusButton_Clicked(object sender, EventArgs e)
        {
            SetButtonCommandParameter();
        }

        /// <summary>
        /// Packs the session id, title, start time, free seats, location, trainer, running state
        /// and driving-school flag into a new AulaRoom; every click builds a new instance.
        /// </summary>
        private void SetButtonCommandParameter()
        {
            _inviteStatusButton.CommandParameter = new AulaRoom(AulaSessionId, LessonTitle, LessonStartTime, PostiLiberiInAula, Sede, Formatore, IsRunning, IsLessonOnlyInDrivingShool);
        }

        /// <summary>
        /// An empty or null title leaves _text unchanged, keeping any time range SetText wrote
        /// before.
        /// </summary>
        private void SetLessonTitle()
        {
            var title = LessonTitle;
            if (!String.IsNullOrEmpty(title))
            {
                _text.Text = LessonTitle;
            }
        }

        /// <summary>
        /// Example: for a TipoEvento other than Guida with LessonStartTime on the 14th of March,
        /// _day gets "14" and _month gets DateUtil.ToMonthString(3), whatever StartTime holds.
        /// </summary>
        private void SetDayAndMonth()
        {
            var date = StartTime;
            var lessonDate = LessonStartTime;

            // Driving lessons take their date from StartTime and every other event type from
            // LessonStartTime. "ddd" gives the abbreviated weekday name of the current culture.
            _weekday.Text = TipoEvento == ETipoEvento.Guida ? StringUtil.UppercaseFirst(date.ToString("ddd")) : StringUtil.UppercaseFirst(lessonDate.ToString("ddd"));
            _day.Text = TipoEvento == ETipoEvento.Guida ? date.Day.ToString() : lessonDate.Day.ToString();
            _month.Text = TipoEvento == ETipoEvento.Guida ? DateUtil.ToMonthString(date.Month) : DateUtil.ToMonthString(lessonDate.Month);
        }

        /// <summary>
        /// Shows Notes only when it is non-empty, otherwise hides the label; this can show notes
        /// again after SetStartLesson has hidden them, so the last of the two to run wins.
        /// </summary>
        private void SetNotes()
        {
            if (!String.IsNullOrEmpty(Notes))
            {
                _notes.IsVisible = true;
                _notes.Text = Notes;
                return;
            }

            _notes.IsVisible = false;
        }

        /// <summary>
        /// The label is hidden only when Vehicle is null; a Vehicle with null Description and Plate
        /// still shows the prefix text, because string concatenation turns null into an empty
        /// string.
        /// </summary>
        private void SetVehicle()
        {
            if (Vehicle != null)
            {
                _vehicle.IsVisible = true;
                var vehicle = "Mezzo: " + Vehicle.Description + " - " + Vehicle.Plate;
                _vehicle.Text = vehicle;
                return;
            }
            _vehicle.IsVisible = false;
        }

        /// <summary>
        /// Same rule as SetVehicle: only a null Instructor hides the label, and missing name parts
        /// become empty text in the concatenation.
        /// </summary>
        private void SetInstructor()
        {
            if (Instructor != null)
            {
                _instructor.IsVisible = true;
                var intructorName = "Guida con: " + Instructor.Name + " " + Instructor.Surname;
                _instructor.Text = intructorName;
                return;
            }

            _instructor.IsVisible = false;
        }

        /// <summary>
        /// The location label appears only for a non-empty Sede and is hidden again if Sede is
        /// later cleared.
        /// </summary>
        private void SetSede()
        {
            if (!String.IsNullOrEmpty(Sede))
            {
                var sede = "Lezione presso: " + Sede;
                _sede.IsVisible = true;
                _sede.Text = sede;
                return;
            }

            _sede.IsVisible = false;
        }

        /// <summary>
        /// The trainer label appears only for a non-empty Formatore; otherwise it is hidden.
        /// </summary>
        private void SetFormatore()
        {
            if (!String.IsNullOrEmpty(Formatore))
            {
                var formatore = "Formatore : " + Formatore;
                _formatore.IsVisible = true;
                _formatore.Text = formatore;
                return;
            }

            _formatore.IsVisible = false;
        }

        /// <summary>
        /// Builds a start–end range from StartTime and Duration. Example: StartTime 09:30 and
        /// Duration 90 give finalDate 11:00, so AdjustMinutesAndHours receives 9, 30, 11 and 0. A
        /// range that passes midnight (23:30 plus 60) shows only the times, 23:30 and 0:30, with no
        /// date. When Duration is 0, _text is left as it was.
        /// </summary>
        private void SetText()
        {
            var date = StartTime;
            if (Duration != 0)
            {
                var finalDate = date.AddMinutes(Duration);

                _text.Text = DateUtil.AdjustMinutesAndHours(date.Hour) + ":" + DateUtil.AdjustMinutesAndHours(date.Minute) +
                   " - " + DateUtil.AdjustMinutesAndHours(finalDate.Hour) + ":" + DateUtil.AdjustMinutesAndHours(finalDate.Minute);
                _text.IsVisible = true;
            }
        }

        /// <summary>
        /// A real lesson start time hides the notes label and shows "Ore: " with the hour and
        /// minute; MinValue hides only the hour label and leaves the notes label as it was.
        /// </summary>
        private void SetStartLesson()
        {
            var date = LessonStartTime;
            if (date != DateTime.MinValue)
            {
                _notes.IsVisible = false;
                _lessonStartTime.IsVisible = true;
                _lessonStartTime.Text = "Ore: " + DateUtil.AdjustMinutesAndHours(date.Hour) + ":" + DateUtil.AdjustMinutesAndHours(date.Minute);
            }
            else
            {
                _lessonStartTime.IsVisible = false;
            }
        }

        /// <summary>
        /// Shows the button for any InviteStatus other than -1. A running meeting (Iniziato) always
        /// uses style index 4; otherwise InviteStatus itself is the index.
        /// </summary>
        private void SetInviteStatus()
        {
            if (InviteStatus != -1)
            {
                _inviteStatusButton.IsVisible = true;

                if (IsRunning == EMeetingIsRunning.Iniziato)
                {
                    SetInviteStatusButtonLayout(4);
                }
                else
                {
                    SetInviteStatusButtonLayout(InviteStatus);
                }
            }
            else
            {
                _inviteStatusButton.IsVisible = false;
            }
        }

        /// <summary>
        /// statusCode indexes both InviteButtonStatusConfig arrays, so it must be a valid index
        /// into each of them, or the array access throws.
        /// </summary>
        private void SetInviteStatusButtonLayout(int statusCode)
        {
            _inviteStatusButton.Text = InviteButtonStatusConfig.InviteStatusText[statusCode];
            _inviteStatusButton.BorderColor = InviteButtonStatusConfig.StatusButtonColor[statusCode];
            _inviteStatusButton.TextColor = InviteButtonStatusConfig.StatusButtonColor[statusCode];
        }

        /// <summary>
        /// Hands the ImageEvent string to Services.MediaService.ResolveOSImagePath and uses the
        /// result as the image source; this runs only when ImageEvent changes.
        /// </summary>
        private void SetImage()
        {
            _eventImage.Source = Services.MediaService.ResolveOSImagePath(ImageEvent);
        }
    }
}
