/*
 * Backs a settings page where three tappable images act as a radio group for notification
 * frequency. Each tap handler returns early if its own image already shows "greentick". Otherwise
 * it awaits the view model's save of a matching code, and only on true moves the tick to the
 * tapped image and unticks the previous one. The image sources are the page's only record of the
 * current choice.
 */
using System;
using TorriTra.CustomControls;
using TorriTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentPage
    {
        public SettingsView()
        {
            // Must run first, since it creates InstantImage, OnceADayImage and NeverImage, which
            // the handlers read.
            InitializeComponent();          
        }

        async void Instant_Tapped(object sender, EventArgs e)
        {
            // The double cast yields the image's file name through FileImageSource's string
            // conversion, so the check compares names like "greentick".
            if ((String)(FileImageSource)InstantImage.Source == "greentick")
                return;
            else
            {
                // Instant sends code 2, once a day sends 1 and never sends 3; BindingContext must
                // be a SettingsViewModel or the cast throws.
                var status =  await ((SettingsViewModel)BindingContext).UpdateNotificationFrequency(2);

                // A false result leaves every image unchanged, so the old tick stays.
                if (!status)
                    return;

                if((String)(FileImageSource)NeverImage.Source == "greentick")
                {
                    NeverImage.Source = "untick";
                    InstantImage.Source = "greentick";
                }
                else if ((String)(FileImageSource)OnceADayImage.Source == "greentick")
                {
                    InstantImage.Source = "greentick";
                    OnceADayImage.Source = "untick";
                }
                else
                    InstantImage.Source = "greentick";
            }

        }

        async void OnceADay_Tapped(object sender, EventArgs e)
        {
            if ((String)(FileImageSource)OnceADayImage.Source == "greentick")
                return;
            else
            {
                var status = await ((SettingsViewModel)BindingContext).UpdateNotificationFrequency(1);

                if (!status)
                    return;

                if((String)(FileImageSource)NeverImage.Source == "greentick")
                {
                    NeverImage.Source = "untick";
                    OnceADayImage.Source = "greentick";
                }
                else if ((String)(FileImageSource)InstantImage.Source == "greentick")
                {
                    InstantImage.Source = "untick";
                    OnceADayImage.Source = "greentick";
                }
                else
                    OnceADayImage.Source = "greentick";
            }

        }

        async void Never_Tapped(object sender, EventArgs e)
        {
            if ((String)(FileImageSource)NeverImage.Source == "greentick")
                return;
            else
            {
                var status = await ((SettingsViewModel)BindingContext).UpdateNotificationFrequency(3);

                if (!status)
                    return;

                // Same pattern as the other handlers: tick Never and clear whichever option held
                // the tick.
                if ((String)(FileImageSource)OnceADayImage.Source == "greentick")
                {
                    NeverImage.Source = "greentick";
                    OnceADayImage.Source = "untick";
                }
                else if ((String)(FileImageSource)InstantImage.Source == "greentick")
                {
                    InstantImage.Source = "untick";
                    NeverImage.Source = "greentick";
                }
                else
                    NeverImage.Source = "greentick";
            }
        }
    }
}
