using TorriTra.Services.Dialog;
using System;
using System.Diagnostics;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    /// <summary>
    /// Görünüm XAML arkakodu
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainViewDetail : ContentPage
    {
        /// <summary>
        /// Cihaza özel pop-up servisi vasıtasıyla dialog göstermek için kullanılan interface
        /// </summary>
        private readonly IDialogService dialogService;
        /// <summary>
        /// Sayfa çıkışı olup olmadığını belirten değer
        /// </summary>
        private bool isQuiting;
        /// <summary>
        /// Varsayılan yapıcı metot
        /// </summary>
        public MainViewDetail()
        {
            dialogService = AppContainer.Resolve<IDialogService>();
            InitializeComponent();
        }

        /// <summary>
        /// Geri tuşu preseslerini tutan metot
        /// </summary>
        /// <returns>Sayfa geri gidebilir mi? -> Evet ise true, Hayır ise true döndür</returns>
        protected override bool OnBackButtonPressed()
        {
            // The flag keeps a second back press from opening another dialog while one is showing.
            // Only the cancel command clears it.
            if (!isQuiting)
            {
                isQuiting = true;
                dialogService.ShowGenericPhoneDialog("Evet", "", "Uygulamadan çıkmak istediğinize emin misiniz?", "", "Hayır", false, OkCommand, CancelCommand);
            }
            // The flag is true on every path here, so this always returns true. Xamarin.Forms then
            // cancels the default back navigation, and only the dialog decides whether the app
            // closes.
            return isQuiting;            
        }

        /// <summary>
        /// Yes butonuna basıldığında gerçekleşecek işlem
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Each read of this property builds a new Command, so callers get no shared
                // instance.
                return new Command(() =>
                {
                    // This ends the process at once, without the normal app lifecycle callbacks.
                    Process.GetCurrentProcess().Kill();
                });
            }
        }

        /// <summary>
        /// No butonuna basıldığında gerçekleşecek işlem
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new Command(() =>
                {
                    isQuiting = false;
                });
            }
        }

        /// <summary>
        /// Logo resmi tıklandığında çalışan olay fonksiyonu
        /// </summary>
        /// <param name="sender">Olayı gerçekleştiren nesne</param>
        /// <param name="e">EventArgs sınıfı veya sınıfından türemiş sınıf</param>
        private void Logo_Tapped(object sender, EventArgs e)
        {
            // No cancel command is passed here, so choosing "Hayır" leaves the page unchanged.
            dialogService.ShowGenericPhoneDialog("Devam et", "", "Kurum Internet sitesine yönlendirileceksiniz.", "", "Hayır", false, UriOkCommand);
        }

        /// <summary>
        /// Devam et butonuna basıldığında gerçekleşecek işlem
        /// </summary>
        public ICommand UriOkCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The site opens in the system browser, outside the app.
                    Device.OpenUri(new Uri("http://kurum.example/"));
                });
            }
        }
    }
}
