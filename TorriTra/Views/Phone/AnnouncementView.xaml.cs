/*
 * Code-behind for a phone page that lists announcements. Tapping a favorite button toggles the
 * favorite through the view model from the container, then flips the row's image and, when only
 * favorites are shown, removes the row. The page also slides a search bar in and out, with the
 * back button disabled while the bar is on screen, and dims tapped rows.
 */
using TorriTra.Behaviors;
using TorriTra.CustomControls;
using TorriTra.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementView : ContentPage
    {
        bool _isFavoritesOnly;
        public AnnouncementView()
        {
            InitializeComponent();
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            var announceContext = AppContainer.Resolve<AnnouncementViewModel>();
            var button = sender as Button;
            if (button != null)
            {
                _isFavoritesOnly = announceContext.IsFavoritesOnly;
                var context = BindingContext as AnnouncementViewModel;
                // The flag is read before the await, so removal follows the filter that was active
                // when the button was tapped.
                var isFavoritesOnly = context.IsFavoritesOnly;

                bool result = await announceContext.SetFavorite(button.BindingContext as Models.AnnouncementModel);
                if (result)
                {
                    var parent = button.Parent as Grid;
                    if (parent != null)
                    {
                        // The image is expected to be the first child of the button's parent grid.
                        // It is swapped only when SetFavorite returned true.
                        var image = parent.Children[0] as Image;
                        if (image != null)
                        {
                            // Toggles between the two file names, so "unfavorite" becomes
                            // "favorite" and any other name becomes "unfavorite".
                            if ((image.Source as FileImageSource).File == "unfavorite")
                                image.Source = "favorite";
                            else
                                image.Source = "unfavorite";
                        }
                    }
                }

                if (result && isFavoritesOnly)
                {
                    ((ObservableCollection<Models.AnnouncementModel>)announcementsListView.ItemsSource).Remove(button.BindingContext as Models.AnnouncementModel);
                    // Shows the empty-state label once the last remaining row has been removed.
                    if (announcementsListView.ItemsSource == null || ((ObservableCollection<Models.AnnouncementModel>)announcementsListView.ItemsSource).Count == 0)
                        lblEmptyView.IsVisible = true;
                }

            }
        }

        private void SearchButton_Clicked(object sender, EventArgs e)
        {
            // Slides the bar to x = 0 over 400 ms.
            searchBar.TranslateTo(0, 0, 400);
            searchBar.Focus();
            backButton.IsEnabled = false;
        }

        private async void SearchBar_Unfocused(object sender, FocusEventArgs e)
        {
            // Moves the bar one page width to the right. The 400 ms delay matches the animation,
            // so the back button comes back only after the slide ends.
            searchBar.TranslateTo(Application.Current.MainPage.Width, 0, 400);
            await Task.Delay(400);
            backButton.IsEnabled = true;
        }

        private async void CrossImage_Tapped(object sender, EventArgs e)
        {
            // Same slide-out and delay as when the bar loses focus.
            searchBar.TranslateTo(Application.Current.MainPage.Width, 0, 400);
            await Task.Delay(400);
            backButton.IsEnabled = true;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = sender as StackLayout;

            if (stackLayout != null)
            {
                // Opacity is lowered to 0.6 and is not restored in this handler.
                stackLayout.Opacity = 0.6;
            }
        }
    }
}
