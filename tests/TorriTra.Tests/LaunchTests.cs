/*
 * Checks that a launch records the phone's screen size and shows MainView, which shares its view
 * model with the home page.
 */
using System.Threading.Tasks;
using TorriTra.ViewModels;
using TorriTra.Views.Phone;
using Xamarin.Forms;
using Xunit;

namespace TorriTra.Tests
{
    public class LaunchTests
    {
        [Fact]
        public async Task Launch_ShowsMainViewWithTheHomeBoundToMainViewModel()
        {
            var phone = await Phone.Launch();

            Assert.Equal(411, App.DeviceWidth);
            Assert.Equal(891, App.DeviceHeight);
            var mainView = Assert.IsType<MainView>(Application.Current.MainPage);
            Assert.IsType<MainViewModel>(mainView.BindingContext);
            Assert.Same(mainView.BindingContext, phone.Home.BindingContext);
            // A "[screen] MainViewDetail" line on standard output is taken as the home having
            // actually been shown.
            await phone.WaitForScreen("[screen] MainViewDetail");
            phone.AssertNoCrash();
        }
    }
}
