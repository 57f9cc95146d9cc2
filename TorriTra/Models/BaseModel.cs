/*
 * Base class for bindable models. It raises PropertyChanged through SetProperty and exposes
 * device-size values for XAML bindings. The width, height and font fields copy App.DeviceWidth and
 * App.DeviceHeight once, when each instance is constructed. App must therefore set those values
 * before any model is created, and later changes do not reach existing instances. Only Ratio reads
 * the width on every access.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TorriTra.Models
{
    public class BaseModel : System.ComponentModel.INotifyPropertyChanged
    {

        public double DeviceWidth { get; set; } = App.DeviceWidth;
        public double DeviceHeight { get; set; } = App.DeviceHeight;
        /// <summary>
        /// Screens narrower than 350 units get smaller fonts. Most sizes drop by 2 (14 becomes 12),
        /// while FontSize24 and FontSize30 drop by 3 (24 becomes 21, 30 becomes 27).
        /// </summary>
        public int FontSize7 { get; set; } = App.DeviceWidth < 350 ? 5 : 7;
        public int FontSize8 { get; set; } = App.DeviceWidth < 350 ? 6 : 8;
        public int FontSize9 { get; set; } = App.DeviceWidth < 350 ? 7 : 9;
        public int FontSize10 { get; set; } = App.DeviceWidth < 350 ? 8 : 10;
        public int FontSize11 { get; set; } = App.DeviceWidth < 350 ? 9 : 11;
        public int FontSize12 { get; set; } = App.DeviceWidth < 350 ? 10 : 12;
        public int FontSize13 { get; set; } = App.DeviceWidth < 350 ? 11 : 13;
        public int FontSize14 { get; set; } = App.DeviceWidth < 350 ? 12 : 14;
        public int FontSize15 { get; set; } = App.DeviceWidth < 350 ? 13 : 15;
        public int FontSize16 { get; set; } = App.DeviceWidth < 350 ? 14 : 16;
        public int FontSize17 { get; set; } = App.DeviceWidth < 350 ? 15 : 17;
        public int FontSize18 { get; set; } = App.DeviceWidth < 350 ? 16 : 18;
        public int FontSize19 { get; set; } = App.DeviceWidth < 350 ? 17 : 19;
        public int FontSize20 { get; set; } = App.DeviceWidth < 350 ? 18 : 20;
        public int FontSize21 { get; set; } = App.DeviceWidth < 350 ? 19 : 21;
        public int FontSize22 { get; set; } = App.DeviceWidth < 350 ? 20 : 22;
        public int FontSize24 { get; set; } = App.DeviceWidth < 350 ? 21 : 24;
        public int FontSize30 { get; set; } = App.DeviceWidth < 350 ? 27 : 30;

        #region INotifyPropertyChanged
        /// <summary>
        /// Returns false and raises nothing when the default comparer finds the value equal to the
        /// current one. Otherwise it stores the value, runs onChanged, then notifies with the
        /// calling property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the handler into a local keeps the null check and the invoke on the same
            // delegate, even if a subscriber detaches in between.
            var changed = PropertyChanged;

            if (changed == null)
                return;

            changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public double Ratio
        {
            get
            {
                double screenWidth = App.DeviceWidth;
                double mockupWidth = 375;

                // Scales against a 375-wide mockup: a 320-wide screen gives 320 / 375 ≈ 0.853, and
                // a 414-wide one gives ≈ 1.104.
                var ratio = screenWidth / mockupWidth;

                return ratio;
            }
        }
    }
}
