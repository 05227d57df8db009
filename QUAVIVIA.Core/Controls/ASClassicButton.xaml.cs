/*
 * Builds a tappable button view whose look comes from bindable properties. Each property's change
 * callback copies its new value onto the parts the XAML defines. Root takes the border color, the
 * outer radius and the full height. SubRoot takes the background color, the inner radius and the
 * height less its own margins. ButtonLabel takes the text, color, font and wrapping. A tap on Root
 * runs Command with whatever CommandParameter holds at tap time.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class ASClassicButton : ContentView
    {
        /// <summary>
        /// Each bindable property backs one CLR property below. All of them default to TwoWay
        /// binding, so a binding on any of them also writes values set on the control back to its
        /// source. A property's callback runs only when its value actually changes. So a default
        /// such as BorderColor's Black reaches the parts only through the Text callback or through
        /// a later change.
        /// </summary>
        public static readonly BindableProperty TextProperty =
        BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(ASClassicButton),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextPropertyChanged);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(
            propertyName: nameof(TextColor),
            returnType: typeof(Color),
            declaringType: typeof(ASClassicButton),
            defaultValue: Color.Default,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextColorPropertyChanged);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(
            propertyName: nameof(BackgroundColor),
            returnType: typeof(Color),
            declaringType: typeof(ASClassicButton),
            defaultValue: Color.Transparent,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnBackgroundColorPropertyChanged);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(
            propertyName: nameof(BorderColor),
            returnType: typeof(Color),
            declaringType: typeof(ASClassicButton),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnBorderColorPropertyChanged);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(
            propertyName: nameof(FontSize),
            returnType: typeof(double),
            declaringType: typeof(ASClassicButton),
            defaultValue: 10.0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnFontSizePropertyChanged);

        public static readonly BindableProperty ButtonHeightRequestProperty =
            BindableProperty.Create(
            propertyName: nameof(ButtonHeightRequest),
            returnType: typeof(double),
            declaringType: typeof(ASClassicButton),
            defaultValue: 10.0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnButtonHeightRequestPropertyChanged);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(
            propertyName: nameof(FontFamily),
            returnType: typeof(string),
            declaringType: typeof(ASClassicButton),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnFontFamilyPropertyChanged);

        /// <summary>
        /// Command and CommandParameter declare no default, so both start as null. A new control
        /// therefore has no tap recognizer until Command is set.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
            propertyName: nameof(Command),
            returnType: typeof(ICommand),
            declaringType: typeof(ASClassicButton),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnCommandPropertyChanged);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
            propertyName: nameof(CommandParameter),
            returnType: typeof(Object),
            declaringType: typeof(ASClassicButton),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnCommandParameterChanged);

        /// <summary>
        /// The radii declare no default, so they start at 0. Until some other value is assigned,
        /// Root and SubRoot keep whatever corner radius the XAML gives them.
        /// </summary>
        public static readonly BindableProperty OuterRadiusProperty =
            BindableProperty.Create(
            propertyName: nameof(OuterRadius),
            returnType: typeof(int),
            declaringType: typeof(ASClassicButton),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnOuterRadiusPropertyChanged);

        public static readonly BindableProperty InnerRadiusProperty =
            BindableProperty.Create(
            propertyName: nameof(InnerRadius),
            returnType: typeof(int),
            declaringType: typeof(ASClassicButton),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnInnerRadiusPropertyChanged);

        /// <summary>
        /// NoWrap is the starting value, but the label gets it only if LineWrap later changes,
        /// because a default never triggers the callback.
        /// </summary>
        public static readonly BindableProperty LineWrapProperty =
            BindableProperty.Create(
            propertyName: nameof(LineWrap),
            returnType: typeof(LineBreakMode),
            declaringType: typeof(ASClassicButton),
            defaultValue: LineBreakMode.NoWrap,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnLineWrapPropertyChanged);

        public ASClassicButton()
        {
            // Creates Root, SubRoot and ButtonLabel, which every change callback below writes to.
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // Setters compare first and return when the value is unchanged, skipping both
                // SetValue and the notification. Ordinal comparison means text that differs only
                // in letter case still counts as a change. Bindings and styles call SetValue
                // directly and bypass this setter.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;

                SetValue(TextProperty, value);
                // Raises the notification only after SetValue, so by then the change callback has
                // already updated the parts.
                OnPropertyChanged(nameof(Text));
            }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set
            {
                // Color equality compares the color values themselves, so assigning an equal color
                // built separately is skipped.
                if (TextColor == value)
                    return;

                SetValue(TextColorProperty, value);
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set
            {
                if (BackgroundColor == value)
                    return;

                SetValue(BackgroundColorProperty, value);
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set
            {
                if (BorderColor == value)
                    return;

                SetValue(BorderColorProperty, value);
                OnPropertyChanged(nameof(BorderColor));
            }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set
            {
                // Exact double comparison: setting 10.0 again is skipped, but any tiny difference
                // counts as a change.
                if (FontSize == value)
                    return;

                SetValue(FontSizeProperty, value);
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public double ButtonHeightRequest
        {
            get { return (double)GetValue(ButtonHeightRequestProperty); }
            set
            {
                // Stored here and applied by its callback to Root and SubRoot, not to this view's
                // own HeightRequest.
                if (ButtonHeightRequest == value)
                    return;

                SetValue(ButtonHeightRequestProperty, value);
                OnPropertyChanged(nameof(ButtonHeightRequest));
            }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set
            {
                if (string.Equals(FontFamily, value, StringComparison.Ordinal))
                    return;

                SetValue(FontFamilyProperty, value);
                OnPropertyChanged(nameof(FontFamily));
            }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                // object.Equals treats two nulls as equal, so clearing a Command that is already
                // null does nothing here.
                if (object.Equals(Command, value))
                    return;

                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set
            {
                // Equality decides the skip, so a parameter object that equals the current one is
                // not stored again.
                if (object.Equals(CommandParameter, value))
                    return;

                SetValue(CommandParameterProperty, value);
                OnPropertyChanged(nameof(CommandParameter));
            }
        }

        public int OuterRadius
        {
            get { return (int)GetValue(OuterRadiusProperty); }
            set
            {
                if (OuterRadius == value)
                    return;

                SetValue(OuterRadiusProperty, value);
                OnPropertyChanged(nameof(OuterRadius));
            }
        }

        public int InnerRadius
        {
            get { return (int)GetValue(InnerRadiusProperty); }
            set
            {
                if (InnerRadius == value)
                    return;

                SetValue(InnerRadiusProperty, value);
                OnPropertyChanged(nameof(InnerRadius));
            }
        }

        public LineBreakMode LineWrap
        {
            get { return (LineBreakMode)GetValue(LineWrapProperty); }
            set
            {
                if (LineWrap == value)
                    return;

                SetValue(LineWrapProperty, value);
                OnPropertyChanged(nameof(LineWrap));
            }
        }

        private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The "as" cast yields null for any other bindable type, and the callback then does
            // nothing.
            var control = bindable as ASClassicButton;
            if (control != null)
            {
                // Besides the text, this copies the current BorderColor, BackgroundColor,
                // TextColor, FontFamily and FontSize onto the parts. Setting Text therefore
                // applies values, defaults included, whose own callbacks never ran. Text's default
                // is empty, so assigning empty text does not trigger this.
                control.ButtonLabel.Text = (string)newValue;
                // Root carries the border color and SubRoot the fill color, matching the two
                // separate color callbacks below.
                control.Root.BackgroundColor = control.BorderColor;
                control.SubRoot.BackgroundColor = control.BackgroundColor;
                control.ButtonLabel.TextColor = control.TextColor;
                control.ButtonLabel.FontFamily = control.FontFamily;
                control.ButtonLabel.FontSize = control.FontSize;
            }
        }

        private static void OnTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            // Skips the update when ButtonLabel is not yet created, leaving the label's current
            // color in place.
            if (control != null && control.ButtonLabel != null)
                control.ButtonLabel.TextColor = (Color)newValue;
        }

        private static void OnBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            if (control != null && control.Root != null)
                control.SubRoot.BackgroundColor = (Color)newValue;
        }

        private static void OnBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            // Only Root's color changes, so the fill held by SubRoot is unaffected.
            if (control != null && control.Root != null)
                control.Root.BackgroundColor = (Color)newValue;
        }

        private static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            if (control != null && control.ButtonLabel != null)
            {
                // The double is unboxed from newValue, matching the double return type declared
                // for FontSize.
                control.ButtonLabel.FontSize = (double)newValue;
                control.ButtonLabel.FontSize = control.FontSize;
            }
        }

        private static void OnButtonHeightRequestPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            if (control != null && control.Root != null)
            {
                // Root gets the full height and SubRoot that height less its top and bottom
                // margins. For example, 50 with margins of 2 and 2 gives SubRoot 46. The margins
                // are read at the moment the height changes, so later margin changes do not resize
                // SubRoot.
                control.Root.HeightRequest = (double)newValue;
                control.SubRoot.HeightRequest = (double)newValue - control.SubRoot.Margin.Top - control.SubRoot.Margin.Bottom;
            }
        }

        private static void OnFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            // A FontFamily left at its empty default is never pushed by this callback, only by the
            // Text callback.
            if (control != null && control.ButtonLabel != null)
                control.ButtonLabel.FontFamily = (string)newValue;
        }

        private static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            // newValue as ICommand is null both for a null value and for any object that is not a
            // command. In either case only the clearing step below takes effect.
            var command = newValue as ICommand;

            // The earlier recognizer goes first, so a tap runs only the newest command, and a null
            // command leaves none.
            control?.Root.GestureRecognizers.Clear();
            if (control != null && command != null)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The handler captures this command object but reads CommandParameter when the tap
                // happens. A parameter changed after the command was set is therefore still passed
                // to Execute.
                tapGestureRecognizer.Tapped += (s, e) => command?.Execute(control.CommandParameter);
                // The recognizer sits on Root, so taps anywhere in the outer area, border
                // included, trigger the command.
                control.Root.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        private static void OnCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            if (control != null)
                control.CommandParameter = newValue;
        }

        private static void OnOuterRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            // The outer radius goes on Root and the inner radius on SubRoot, so the border and the
            // fill can be rounded separately.
            if (control != null)
                control.Root.CornerRadius = (int)newValue;
        }

        private static void OnInnerRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            // The unboxing cast expects an int, matching the return type declared for InnerRadius.
            if (control != null)
                control.SubRoot.CornerRadius = (int)newValue;
        }

        private static void OnLineWrapPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASClassicButton;
            // The value is applied only when ButtonLabel already exists; otherwise the callback
            // leaves the label unchanged.
            if (control != null && control.ButtonLabel != null)
                control.ButtonLabel.LineBreakMode = (LineBreakMode)newValue;
        }
    }
}
