// The Resource class that a Xamarin.Android build generates from Resources/ and keeps here.
namespace TorriTra.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 2131427328;
            public const int Toolbar = 2131427329;
        }
    }
}
