/*
 * Overlay view whose Shade and OverlayOpacity values are copied into its own BackgroundColor and
 * Opacity by property-changed callbacks. Tapping the BackgroundLayer element, loaded from XAML by
 * InitializeComponent, runs CloseCommand. That tap recognizer is only installed once a non-null
 * CloseCommand is set, so taps on the background do nothing until then.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [Preserve(AllMembers = true)]
    public partial class ASScreenOverlay : ContentView
    {
        /// <summary>
        /// Changed callbacks do not fire for default values, so BackgroundColor and Opacity stay
        /// unchanged until Shade or OverlayOpacity is actually set.
        /// </summary>
        public static readonly BindableProperty ShadeProperty = BindableProperty.Create(propertyName: nameof(Shade), returnType: typeof(Color), declaringType: typeof(ASScreenOverlay), defaultValue: new Color(22, 22, 22), defaultBindingMode: BindingMode.OneWay, propertyChanged: OnShadePropertyChanged);
        public static readonly BindableProperty OverlayOpacityProperty = BindableProperty.Create(propertyName: nameof(OverlayOpacity), returnType: typeof(double), declaringType: typeof(ASScreenOverlay), defaultValue: 0.75, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnOverlayOpacityPropertyChanged);
        /// <summary>
        /// No default value, so CloseCommand starts null and no tap recognizer exists until a
        /// command is assigned or bound.
        /// </summary>
        public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(propertyName: nameof(CloseCommand), returnType: typeof(ICommand), declaringType: typeof(ASScreenOverlay), defaultBindingMode: BindingMode.OneWay, propertyChanged: OnCloseCommandPropertyChanged);
        public ASScreenOverlay()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Called by the background tap recognizer; it runs CloseCommand with a null parameter, or
        /// does nothing while CloseCommand is null.
        /// </summary>
        public void OnBackgroundTapped()
        {
            this.CloseCommand?.Execute(null);
        }
        public Color Shade
        {
            get => (Color)GetValue(ShadeProperty);
            set
            {
                if (Shade == value)
                    return;

                SetValue(ShadeProperty, value);
                OnPropertyChanged();
            }
        }

        public double OverlayOpacity
        {
            get => (double)GetValue(OverlayOpacityProperty);
            set
            {
                if (OverlayOpacity == value)
                    return;

                SetValue(OverlayOpacityProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand CloseCommand
        {
            get => (ICommand)GetValue(CloseCommandProperty);
            set
            {
                if (object.Equals(this.CloseCommand, value)) return;
                SetValue(CloseCommandProperty, value);
                OnPropertyChanged();
            }
        }

        static void OnShadePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ASScreenOverlay overlay)
                overlay.BackgroundColor = (Color)newValue;
        }

        static void OnOverlayOpacityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var overlay = (ASScreenOverlay)bindable;
            if (overlay != null)
                overlay.Opacity = (double)newValue;
        }
        static void OnCloseCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Setting CloseCommand back to null leaves the earlier recognizer in place; a tap then
            // reaches OnBackgroundTapped, finds no command and does nothing.
            if (bindable is ASScreenOverlay content && newValue != null)
            {
                // Add tap recognizer to the background layer to capture taps that close the overlay,
                // in place of the one an earlier command added.
                content.BackgroundLayer.GestureRecognizers.Clear();
                // The recognizer calls OnBackgroundTapped rather than holding the command itself,
                // so a tap always runs whatever CloseCommand is at that moment.
                content.BackgroundLayer.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => content.OnBackgroundTapped()) });
            }
        }
    }
}
