/*
 * Builds a tappable icon control whose bindable properties push their values onto two elements
 * created by InitializeComponent: a container named Root and an image named ButtonImage. Each CLR
 * property wraps GetValue and SetValue. Each static property-changed callback, run by the binding
 * system when a value changes, casts the bindable back to the control and copies the new value
 * onto Root or ButtonImage. The Command callback rebuilds Root's tap handling so that a tap runs
 * the most recently set command. The callbacks fire only on change, so defaults such as -1 for
 * radius and size reach Root only if a value is set later.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ASIconButton : ContentView
    {
        /// <summary>
        /// A change to this property is written to Root's BackgroundColor by
        /// OnBorderColorPropertyChanged. With Color.Default as the default, nothing is pushed to
        /// Root until a colour is assigned.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(propertyName: "BorderColor",
                                                                                                returnType: typeof(Color),
                                                                                                declaringType: typeof(ASIconButton),
                                                                                                defaultValue: Color.Default,
                                                                                                propertyChanged: OnBorderColorPropertyChanged);
        /// <summary>
        /// Backs the Image property, and its callback sets ButtonImage.Source. The null default
        /// leaves the image source as declared until one is assigned.
        /// </summary>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(propertyName: "ImageSource",
                                                                                        returnType: typeof(ImageSource),
                                                                                        declaringType: typeof(ASIconButton),
                                                                                        defaultValue: null,
                                                                                        propertyChanged: OnImagePropertyChanged);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: "Command",
                                                                                        returnType: typeof(ICommand),
                                                                                        declaringType: typeof(ASIconButton),
                                                                                        defaultValue: null,
                                                                                        propertyChanged: OnCommandPropertyChanged);
        /// <summary>
        /// -1 serves as the unset value. Because the callback runs only on a change, Root keeps its
        /// own corner radius until OuterRadius is given a value.
        /// </summary>
        public static readonly BindableProperty OuterRadiusProperty = BindableProperty.Create(propertyName: "OuterRadius",
                                                                                              returnType: typeof(int),
                                                                                              declaringType: typeof(ASIconButton),
                                                                                              defaultValue: -1,
                                                                                              propertyChanged: OnOuterRadiusPropertyChanged);
        /// <summary>
        /// Like OuterRadius, -1 leaves Root's own height and width requests alone until a size is
        /// set.
        /// </summary>
        public static readonly BindableProperty FrameSizeProperty = BindableProperty.Create(propertyName: "FrameSize",
                                                                                            returnType: typeof(int),
                                                                                            declaringType: typeof(ASIconButton),
                                                                                            defaultValue: -1,
                                                                                            propertyChanged: OnFrameSizePropertyChanged);

        /// <summary>
        /// InitializeComponent creates Root and ButtonImage, which the property-changed callbacks
        /// dereference, so it must run before any property is set on the instance.
        /// </summary>
        public ASIconButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides the inherited BackgroundColor but stores into the same BackgroundColorProperty. It
        /// therefore changes the view's own background, and nothing here forwards the value to
        /// Root.
        /// </summary>
        public new Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set
            {
                // An equal value returns early, so assigning the current colour causes no SetValue
                // and no notification.
                if (BackgroundColor == value)
                    return;

                SetValue(BackgroundColorProperty, value);
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        public Color BorderColor
        {
            get => (Color) GetValue(BorderColorProperty);
            set
            {
                if (BorderColor == value)
                    return;

                SetValue(BorderColorProperty, value);
                OnPropertyChanged(nameof(BorderColor));
            }
        }

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set
            {
                // The static Equals accepts null on either side, so assigning null when the image
                // is already null is a no-op.
                if (Equals(Image, value))
                {
                    return;
                }
                SetValue(ImageProperty, value);
                OnPropertyChanged(nameof(Image));
            }
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                {
                    return;
                }
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        public int OuterRadius
        {
            get => (int)GetValue(OuterRadiusProperty);
            set
            {
                if (OuterRadius == value)
                {
                    return;
                }
                SetValue(OuterRadiusProperty, value);
                OnPropertyChanged(nameof(OuterRadius));
            }
        }

        public int FrameSize
        {
            get => (int)GetValue(FrameSizeProperty);
            set
            {
                if (FrameSize == value)
                {
                    return;
                }
                SetValue(FrameSizeProperty, value);
                OnPropertyChanged(nameof(FrameSize));
            }
        }

        /// <summary>
        /// newValue is cast straight to Color; the property's declared type ensures a Color arrives
        /// here.
        /// </summary>
        static void OnBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASIconButton;
            if (control != null && control.Root != null)
                control.Root.BackgroundColor = (Color)newValue;
        }

        static void OnImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASIconButton;
            if (control != null)
                control.ButtonImage.Source = newValue as ImageSource;
        }

        /// <summary>
        /// The tap handler captures the command instance passed in here and always calls it with a
        /// null parameter. The earlier handler is removed first, so a null command leaves none.
        /// </summary>
        static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASIconButton;
            var command = newValue as ICommand;
            // Clearing removes every recognizer on Root, including any declared in XAML, before
            // the new one is added. Without it, each command change would stack another tap
            // handler, and earlier commands would still run on a tap.
            control?.Root.GestureRecognizers.Clear();
            if (control != null && command != null)
            {
                TapGestureRecognizer tapRecognizer = new TapGestureRecognizer();
                // Execute is called without consulting CanExecute. The closure holds the command
                // from this change rather than reading the Command property at tap time.
                tapRecognizer.Tapped += (s, e) => { command?.Execute(null); };
                control.Root.GestureRecognizers.Add(tapRecognizer);
            }
        }

        static void OnOuterRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASIconButton;
            if (control != null)
                control.Root.CornerRadius = (int)newValue;
        }

        static void OnFrameSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ASIconButton;
            if (control != null)
            {
                // One value drives both dimensions, so Root is requested as a square: FrameSize 48
                // requests 48 by 48. These are only requests, so layout may still give Root
                // another size.
                control.Root.HeightRequest = (int)newValue;
                control.Root.WidthRequest = (int)newValue;
            }
        }
    }
}
