// Stand-in for Xamarin.Forms' Android activity. It plays the renderer's part for what the app
// depends on: the page that becomes Application.MainPage or the top of a NavigationPage appears
// (OnAppearing runs) and is written to standard output as the "screen", with the address of the web
// page it shows; the side menu's opening and closing is written too. The back key goes to the page.
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        /// <summary>
        /// Only stored in this stub; Xamarin.Forms inflates the layout it names for tabbed pages.
        /// </summary>
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Application _application;
        Page _mainPage;

        protected void LoadApplication(Application application)
        {
            _application = application;
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            Show(application.MainPage);
            application.SendStart();
        }

        /// <summary>
        /// If the page leaves the key unhandled, this stub just writes a line, while Xamarin.Forms
        /// falls back to the activity's back handling, which finishes it.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() != true)
                Console.WriteLine("[screen] the app is closed");
        }

        void Show(Page page)
        {
            if (_mainPage != null)
                Disappear(_mainPage);
            _mainPage = page;
            if (page == null)
                return;
            Watch(page);
            Appear(page);
            WriteScreen();
        }

        void Watch(Page page)
        {
            if (page is FlyoutPage flyoutPage)
            {
                flyoutPage.PropertyChanged += FlyoutPage_PropertyChanged;
                // Only the Detail present now is watched; a Detail set later goes unwatched here,
                // unlike in Xamarin.Forms's renderer.
                Watch(flyoutPage.Detail);
            }
            else if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (s, e) =>
                {
                    var stack = navigationPage.Navigation.NavigationStack;
                    if (stack.Count > 1)
                        stack[stack.Count - 2].SendDisappearing();
                    e.Page.SendAppearing();
                    WriteScreen();
                };
                navigationPage.Popped += (s, e) =>
                {
                    e.Page.SendDisappearing();
                    navigationPage.CurrentPage.SendAppearing();
                    WriteScreen();
                };
            }
        }

        void FlyoutPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FlyoutPage.IsPresented))
                Console.WriteLine(((FlyoutPage)sender).IsPresented ? "[menu] open" : "[menu] closed");
        }

        static void Appear(Page page)
        {
            page.SendAppearing();
            if (page is FlyoutPage flyoutPage)
            {
                Appear(flyoutPage.Flyout);
                Appear(flyoutPage.Detail);
            }
        }

        static void Disappear(Page page)
        {
            page.SendDisappearing();
            if (page is FlyoutPage flyoutPage)
            {
                Disappear(flyoutPage.Flyout);
                Disappear(flyoutPage.Detail);
            }
        }

        void WriteScreen()
        {
            var page = _mainPage;
            while (page is FlyoutPage || page is NavigationPage)
                page = page is FlyoutPage flyoutPage ? flyoutPage.Detail : ((NavigationPage)page).CurrentPage;
            var web = ((IElementController)page).Descendants().OfType<WebView>().Select(w => w.Source).OfType<UrlWebViewSource>().FirstOrDefault();
            Console.WriteLine($"[screen] {page.GetType().Name}{(web != null ? " " + web.Url : "")}");
        }
    }
}
