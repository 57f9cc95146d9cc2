using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace TorriTra
{
    /// <summary>
    /// AutoWireViewModel="True" makes the view model named after the view (MainView gives
    /// TorriTra.ViewModels.MainViewModel), resolved from AppContainer, the view's BindingContext.
    /// A view with no such view model keeps the BindingContext it inherits.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), default(bool), propertyChanged: OnAutoWireViewModelChanged);

        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(AutoWireViewModelProperty, value);
        }

        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue)
                return;

            var viewType = bindable.GetType();
            var viewModelName = string.Format(CultureInfo.InvariantCulture, "TorriTra.ViewModels.{0}Model", viewType.Name);
            var viewModelType = viewType.GetTypeInfo().Assembly.GetType(viewModelName);
            if (viewModelType == null)
                return;

            bindable.BindingContext = AppContainer.Resolve(viewModelType);
        }
    }
}
