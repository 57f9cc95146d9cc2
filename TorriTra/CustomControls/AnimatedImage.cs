/*
 * An Image that flips around its Y axis each time its Source changes. Each flip turns to 360 or
 * back to 0 degrees over 250 milliseconds on the main thread.
 */
using System;
using Xamarin.Forms;


namespace TorriTra.CustomControls
{
    public class AnimatedImage : Image
    {
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "Source")
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A Y rotation of 0 means no flip has run yet or the last one returned, so
                    // this flip turns to 360; otherwise it goes back to 0.
                    if (RotationY == 0)
                    {

                        await this.RotateYTo(360, 250);
                    }
                    else
                    {
                        await this.RotateYTo(0, 250);
                    }
                });
            }
        }
    }
}
