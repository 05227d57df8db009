/*
 * Shows a menu item whose bindable properties (title, image, colors, font, divider visibility and
 * command) are copied into named child elements built by the XAML part of the class: Text,
 * ButtonImage, background and divider. Each property has a wrapper that skips equal values and a
 * static change callback that writes the new value into the matching child. A tap reaches
 * OnTapped, which runs Command with CommandParameter. Callbacks fire only on a real change, so
 * each child keeps its XAML settings until a property gets a value different from its default.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ASMenuItemView : ContentView
    {
        /// <summary>
        /// Read only when a tap happens, so it has no change callback; OneWay means the view never
        /// writes it back to the binding source.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: "Command",
            returnType: typeof(ICommand),
            declaringType: typeof(ASMenuItemView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(propertyName: "CommandParameter",
            returnType: typeof(object),
            declaringType: typeof(ASMenuItemView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The default 10.0 is never pushed into the Text label, because the change callback does
        /// not run for a default value. Setting 10.0 does not fire it either, while 14.0 does and
        /// reaches Text.FontSize.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(propertyName: "FontSize",
            returnType: typeof(double),
            declaringType: typeof(ASMenuItemView),
            defaultValue: 10.0,
            defaultBindingMode: BindingMode.OneWay, propertyChanged: OnFontSizePropertyChanged);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(propertyName: "FontFamily",
            returnType: typeof(string),
            declaringType: typeof(ASMenuItemView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnFontFamilyPropertyChanged);

        /// <summary>
        /// Like the other visual properties, this one only reaches its child through the callback,
        /// so Text keeps its XAML color until TextColor is set to something other than black.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(propertyName: "TextColor",
            returnType: typeof(Color),
            declaringType: typeof(ASMenuItemView),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnTextColorPropertyChanged);

        public static readonly BindableProperty CellBackgroundColorProperty = BindableProperty.Create(propertyName: "CellBackgroundColor",
            returnType: typeof(Color),
            declaringType: typeof(ASMenuItemView),
            defaultValue: Color.Transparent,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnBackgroundColorPropertyChanged);

        /// <summary>
        /// Drives ButtonImage.Source through OnImagePropertyChanged and is read and written in code
        /// through the Image wrapper.
        /// </summary>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(propertyName: "ImageSource",
            returnType: typeof(ImageSource),
            declaringType: typeof(ASMenuItemView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnImagePropertyChanged);

        /// <summary>
        /// TwoWay by default, so a change to Title on the view flows back to a bound source unless
        /// the binding sets another mode.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(propertyName: "Title",
            returnType: typeof(string),
            declaringType: typeof(ASMenuItemView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTitlePropertyChanged);

        /// <summary>
        /// The callback inverts the value, so true hides the divider and false shows it.
        /// </summary>
        public static readonly BindableProperty HideDividerProperty = BindableProperty.Create(propertyName: "HideDivider",
            returnType: typeof(bool),
            declaringType: typeof(ASMenuItemView),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnHideDividerPropertyChanged);

        public ASMenuItemView()
        {
            // Creates the named children that every callback dereferences, so it has to run before
            // any property value changes.
            InitializeComponent();
        }

        /// <summary>
        /// A null Command makes a tap do nothing; otherwise the command gets whatever
        /// CommandParameter holds at tap time.
        /// </summary>
        void OnTapped(object sender, EventArgs e)
        {
            Command?.Execute(CommandParameter);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                // Reassigning the same command returns early, so SetValue and the extra
                // notification are skipped. Bindings call SetValue directly and bypass this
                // wrapper, so the check covers only assignments made in code.
                if (Equals(Command, value))
                {
                    return;
                }
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set
            {
                if (Equals(CommandParameter, value))
                {
                    return;
                }
                SetValue(CommandParameterProperty, value);
                OnPropertyChanged(nameof(CommandParameter));
            }
        }

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set
            {
                if (Equals(Image, value))
                {
                    return;
                }
                SetValue(ImageProperty, value);
                OnPropertyChanged(nameof(Image));
            }
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set
            {
                // Color is compared by value, so assigning a color with equal components is
                // treated as no change.
                if (TextColor == value)
                {
                    return;
                }
                SetValue(TextColorProperty, value);
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public Color CellBackgroundColor
        {
            get => (Color)GetValue(CellBackgroundColorProperty);
            set
            {
                if (CellBackgroundColor == value)
                {
                    return;
                }
                SetValue(CellBackgroundColorProperty, value);
                OnPropertyChanged(nameof(CellBackgroundColor));
            }
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value)
                {
                    return;
                }
                SetValue(FontSizeProperty, value);
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set
            {
                // The ordinal comparison is case-sensitive, so changing "Arial" to "arial" counts
                // as a change and reaches Text.FontFamily.
                if (string.Equals(FontFamily, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(FontFamilyProperty, value);
                OnPropertyChanged(nameof(FontFamily));
            }
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                // Ordinal comparison again, so differences in case alone still update the label
                // text.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public bool HideDivider
        {
            get => (bool)GetValue(HideDividerProperty);
            set
            {
                if (HideDivider == value)
                {
                    return;
                }
                SetValue(HideDividerProperty, value);
                OnPropertyChanged(nameof(HideDivider));
            }
        }


        /// <summary>
        /// The new source is assigned as is, so setting null clears the image in ButtonImage.
        /// </summary>
        static void OnImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASMenuItemView view = (ASMenuItemView)bindable;

            if (view != null)
                view.ButtonImage.Source = (ImageSource)newValue;
        }

        static void OnTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASMenuItemView view = (ASMenuItemView)bindable;

            // Text is null-checked here, but background, ButtonImage and divider are not checked
            // in their callbacks.
            if (view != null && view.Text != null)
                view.Text.TextColor = (Color)newValue;
        }

        static void OnBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASMenuItemView view = (ASMenuItemView)bindable;

            // Colors the background element, not the view itself, so the ContentView's own
            // BackgroundColor is left alone.
            if (view != null)
                view.background.BackgroundColor = (Color)newValue;
        }

        static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASMenuItemView view = (ASMenuItemView)bindable;

            if (view != null && view.Text != null)
                view.Text.FontSize = (double)newValue;
        }

        static void OnFontFamilyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASMenuItemView view = (ASMenuItemView)bindable;

            // A null or empty family is passed through unchanged to the label.
            if (view != null && view.Text != null)
                view.Text.FontFamily = (string)newValue;
        }

        static void OnTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASMenuItemView view = (ASMenuItemView)bindable;

            // A null Title is not forwarded, so the label keeps its previous string; an empty
            // string is forwarded and blanks it.
            if (view != null && newValue != null)
                view.Text.Text = (string)newValue;
        }

        static void OnHideDividerPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASMenuItemView view = (ASMenuItemView)bindable;

            if (view != null && newValue != null)
                view.divider.IsVisible = !(bool)newValue;
        }
    }
}
