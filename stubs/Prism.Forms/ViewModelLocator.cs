// Stands in for Prism (Prism.Mvvm): a page whose AutowireViewModel is set to true gets its view
// model as BindingContext, from an explicit registration or else from the name resolver.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocationProvider
    {
        static readonly Dictionary<string, Type> _registrations = new Dictionary<string, Type>();
        /// <summary>
        /// Finds no view model by default, unlike Prism, which maps view types to view model types
        /// by naming convention.
        /// </summary>
        static Func<Type, Type> _resolver = viewType => null;
        static Func<object, Type, object> _factory = (view, type) => Activator.CreateInstance(type);

        public static void SetDefaultViewTypeToViewModelTypeResolver(Func<Type, Type> resolver) => _resolver = resolver;

        public static void SetDefaultViewModelFactory(Func<object, Type, object> factory) => _factory = factory;

        public static void Register(string viewTypeName, Type viewModelType) => _registrations[viewTypeName] = viewModelType;

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContext)
        {
            if (!_registrations.TryGetValue(view.GetType().ToString(), out var viewModelType))
            {
                viewModelType = _resolver(view.GetType());
            }
            if (viewModelType != null)
            {
                setDataContext(view, _factory(view, viewModelType));
            }
        }
    }

    public static class ViewModelLocator
    {
        /// <summary>
        /// Declared here as a bool that defaults to false, unlike Prism, where it is a nullable
        /// bool that defaults to null.
        /// </summary>
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutowireViewModelChanged);

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
            {
                ViewModelLocationProvider.AutoWireViewModelChanged(bindable, (view, viewModel) => ((BindableObject)view).BindingContext = viewModel);
            }
        }
    }
}
