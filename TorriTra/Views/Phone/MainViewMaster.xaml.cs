using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    /// <summary>
    /// The side menu. It keeps the BindingContext of MainView, so its entries run the home's
    /// NavigationCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainViewMaster : ContentPage
    {
        public MainViewMaster()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Choosing an entry also closes the menu.
        /// </summary>
        private void MenuItem_Clicked(object sender, EventArgs e)
        {
            MainView.Instance.IsPresented = false;
        }
    }
}
