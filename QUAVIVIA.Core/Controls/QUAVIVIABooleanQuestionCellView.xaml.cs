/*
 * Shows one yes/no question as a Xamarin.Forms view whose content arrives through bindable
 * properties. ScriptureOne, Detail, AnswerOne and GroupName each have a property-changed callback
 * that copies its value into the XAML elements Reference, Question, RadioGroup, YesRadio and
 * NoRadio. AnswerOne also fills IsRequired and IsTrue. The radio handlers read IsTrue to color the
 * chosen option green when it matches and red when it does not. Tapping Reference runs the bound
 * Command with the scripture's Key.
 */
using QUAVIVIA.Core.Models;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIABooleanQuestionCellView : ContentView
    {
        /// <summary>
        /// These are plain fields, not bindable properties. Their setters raise PropertyChanged
        /// themselves and return early when the value is unchanged.
        /// </summary>
        private bool isRequired;
        /// <summary>
        /// Holds the expected answer, copied from Answer.BooleanAnswer. Both radio handlers read it
        /// when they choose colors.
        /// </summary>
        private bool isTrue;
        public bool IsRequired
        {
            get
            {
                return isRequired;
            }
            set
            {
                if (isRequired == value)
                    return;

                isRequired = value;
                OnPropertyChanged(nameof(IsRequired));
            }
        }
        public bool IsTrue
        {
            get
            {
                return isTrue;
            }
            set
            {
                if (isTrue == value)
                    return;

                isTrue = value;
                OnPropertyChanged(nameof(IsTrue));

            }
        }
        public QUAVIVIABooleanQuestionCellView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is only reached through the tap recognizer, which OnScriptureOnePropertyChanged
        /// attaches after a non-null ScriptureOne arrives. If no Command is bound, the tap does
        /// nothing.
        /// </summary>
        void OnTitleClicked()
        {
            Command?.Execute(ScriptureOne.Key);
        }

        /// <summary>
        /// The handler ignores e.Value, so it recolors whenever Yes becomes checked or unchecked.
        /// With IsTrue true, Yes turns green and No turns black. With IsTrue false, Yes turns red.
        /// </summary>
        void YesRadio_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            YesRadio.TextColor = IsTrue ?
                (Color)Application.Current.Resources["FITBGreen"]
                : (Color)Application.Current.Resources["FITBRed"];
            NoRadio.TextColor = (Color)Application.Current.Resources["Black"];
        }
        /// <summary>
        /// This mirrors the Yes handler with the colors swapped, because No is the right choice
        /// when IsTrue is false. With IsTrue true, No turns red and Yes turns black.
        /// </summary>
        void NoRadio_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            NoRadio.TextColor = IsTrue ?
                (Color)Application.Current.Resources["FITBRed"]
                : (Color)Application.Current.Resources["FITBGreen"];
            YesRadio.TextColor = (Color)Application.Current.Resources["Black"];
        }

        /// <summary>
        /// The callback returns early on null, so clearing this property leaves Reference showing
        /// the last scripture.
        /// </summary>
        public static BindableProperty ScriptureOneProperty = BindableProperty.Create(
            propertyName: nameof(ScriptureOne),
            returnType: typeof(IBaseModel),
            declaringType: typeof(QUAVIVIABooleanQuestionCellView),
            defaultValue: default(IBaseModel),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnScriptureOnePropertyChanged);
        public IBaseModel ScriptureOne
        {
            get { return (IBaseModel)GetValue(ScriptureOneProperty); }
            set
            {
                if (Equals(ScriptureOne, value))
                    return;


                SetValue(ScriptureOneProperty, value);
                OnPropertyChanged(nameof(ScriptureOne));
            }
        }
        /// <summary>
        /// Its callback casts the value to StudyContent. Any other IBaseModel type throws an
        /// InvalidCastException there.
        /// </summary>
        public static BindableProperty DetailProperty = BindableProperty.Create(
            propertyName: nameof(Detail),
            returnType: typeof(IBaseModel),
            declaringType: typeof(QUAVIVIABooleanQuestionCellView),
            defaultValue: default(IBaseModel),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnDetailPropertyChanged);
        public IBaseModel Detail
        {
            get { return (IBaseModel)GetValue(DetailProperty); }
            set
            {
                if (Equals(Detail, value))
                    return;


                SetValue(DetailProperty, value);
                OnPropertyChanged(nameof(Detail));
            }
        }
        /// <summary>
        /// The callback casts the value to Answer and copies Required and BooleanAnswer into
        /// IsRequired and IsTrue. It then shows RadioGroup.
        /// </summary>
        public static BindableProperty AnswerOneProperty = BindableProperty.Create(
            propertyName: nameof(AnswerOne),
            returnType: typeof(IBaseModel),
            declaringType: typeof(QUAVIVIABooleanQuestionCellView),
            defaultValue: default(IBaseModel),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnAnswerOnePropertyChanged);
        public IBaseModel AnswerOne
        {
            get { return (IBaseModel)GetValue(AnswerOneProperty); }
            set
            {
                if (Equals(AnswerOne, value))
                    return;

                SetValue(AnswerOneProperty, value);
                OnPropertyChanged(nameof(AnswerOne));
            }
        }

        /// <summary>
        /// The default is an empty string, and the setter compares with ordinal case-sensitive
        /// equality.
        /// </summary>
        public static BindableProperty GroupNameProperty = BindableProperty.Create(
            propertyName: nameof(GroupName),
            returnType: typeof(string),
            declaringType: typeof(QUAVIVIABooleanQuestionCellView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnGroupNamePropertyChanged);
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set
            {
                if (string.Equals(GroupName, value, StringComparison.Ordinal))
                    return;

                SetValue(GroupNameProperty, value);
                OnPropertyChanged(nameof(GroupName));
            }
        }

        /// <summary>
        /// Bindable property for <see cref="Command"/>.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(QUAVIVIABooleanQuestionCellView), null);
        /// <summary>
        /// This has no property-changed callback. It is only invoked by OnTitleClicked, with
        /// ScriptureOne.Key as the parameter.
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                if (Equals(Command, value))
                    return;

                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }
        /// <summary>
        /// The default is false, so Question keeps a single column until this is set.
        /// </summary>
        public static readonly BindableProperty IsRhetoricalProperty =
            BindableProperty.Create(nameof(IsRhetorical), typeof(bool), typeof(QUAVIVIABooleanQuestionCellView), false, propertyChanged: OnIsRhetoricalPropertyChanged);
        public bool IsRhetorical
        {
            get => (bool)GetValue(IsRhetoricalProperty);
            set
            {
                if (IsRhetorical == value)
                    return;

                SetValue(IsRhetoricalProperty, value);
                OnPropertyChanged(nameof(IsRhetorical));
            }
        }
        static void OnScriptureOnePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A non-null value must be a ScriptureContent, or the cast below throws.
            if (bindable is QUAVIVIABooleanQuestionCellView content && newValue != null)
            {
                content.Reference.Text = ((ScriptureContent)newValue).Reference;
                // Each non-null value replaces the recognizer on Reference.
                content.Reference.GestureRecognizers.Clear();
                // Clearing the recognizers first keeps exactly one tap recognizer on Reference.
                // Without the clear, each new scripture would add another one, and a single tap
                // would run Command several times.
                content.Reference.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => content.OnTitleClicked())
                });
                // Reference becomes visible once a scripture arrives. This code never hides it
                // again.
                content.Reference.IsVisible = true;
            }

        }
        static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is QUAVIVIABooleanQuestionCellView content && newValue != null)
            {
                content.Question.Text = ((StudyContent)newValue).Value;

            }
        }
        static void OnAnswerOnePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is QUAVIVIABooleanQuestionCellView content && newValue != null)
            {
                // Colors are worked out only inside the CheckedChanged handlers, not here. A new
                // answer arriving after a radio is already checked leaves the old colors until the
                // next check change.
                content.IsRequired = ((Answer)newValue).Required;
                content.IsTrue = ((Answer)newValue).BooleanAnswer;
                content.RadioGroup.IsVisible = true;
            }
        }
        static void OnGroupNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is QUAVIVIABooleanQuestionCellView content && newValue != null)
            {
                // Both radios get the same group name so that checking one unchecks the other.
                // Giving each cell its own name keeps separate questions from clearing each
                // other's choice.
                content.YesRadio.GroupName = (string)newValue;
                content.NoRadio.GroupName = (string)newValue;
            }
        }
        /// <summary>
        /// newValue is a boxed bool and is never null. True stretches Question across columns 1 to
        /// 3, over the radio column; false gives it back its single column.
        /// </summary>
        static void OnIsRhetoricalPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is QUAVIVIABooleanQuestionCellView content && newValue != null)
            {
                content.Question.SetValue(Grid.ColumnSpanProperty, (bool)newValue ? 3 : 1);
            }
        }
    }
}
