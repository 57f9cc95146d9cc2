/*
 * Sets up the application object: the constructor loads the XAML resources, fills the dependency
 * container, and then starts navigation without waiting for it to finish. Navigation is reached
 * only through the static Resolve helper imported from AppContainer, so RegisterDependencies has
 * to run before it. The class also exposes process-wide static values: the DeviceWidth and
 * DeviceHeight size fields and the KVKK notice text, which any code can read. The lifecycle
 * overrides are empty, so all startup work happens in the constructor and nothing runs on sleep or
 * resume.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TorriTra.Services.Navigation;
using TorriTra.ViewModels;
using TorriTra.Views;
using static TorriTra.AppContainer;
using Plugin.Settings;
using System;

namespace TorriTra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Static fields start at 0 until something assigns them, so 0 here means the size has not
        /// been set yet.
        /// </summary>
        public static double DeviceWidth;
        /// <summary>
        /// Same convention as DeviceWidth, where 0 means not set yet. Because the field is public,
        /// static and writable, any code can assign it and every reader sees the last value
        /// written. Nothing in this class sets it, and nothing here synchronizes access to it.
        /// </summary>
        public static double DeviceHeight;

        /// <summary>
        /// The three calls run in a fixed order, and each one depends on the one before it. Styles
        /// and converters must exist before any page is built, and the container must be filled
        /// before navigation resolves a service. Swapping RegisterDependencies and
        /// InitializeNavigation would make Resolve run against an empty container.
        /// </summary>
        public App()
        {
            // Loads the XAML resources first so pages created during navigation can resolve their
            // StaticResource styles, fonts and converters.
            InitializeComponent();
            
            // Resolve needs the container populated, so this must run before InitializeNavigation.
            RegisterDependencies();

            // This is a fire-and-forget call because the constructor cannot await. The constructor
            // returns as soon as InitializeAsync reaches its first incomplete await. Anything
            // after this line, or in OnStart, cannot assume that navigation is ready.
            InitializeNavigation();
        }

        /// <summary>
        /// async void means the constructor returns before the first page is shown, and an
        /// exception from InitializeAsync goes to the synchronization context, not back to the
        /// constructor.
        /// </summary>
        private async void InitializeNavigation()
        {
            // Resolve comes from AppContainer through the using static import, so it reads the
            // container that RegisterDependencies filled moments earlier. App does not keep the
            // resolved service in a field; it uses the service only for this one call. If
            // InitializeAsync throws, there is no caller to catch it, as the summary above notes.
            await Resolve<INavigationService>().InitializeAsync();
        }

        /// <summary>
        /// The platform calls this when the app starts, after the constructor has run. It is empty,
        /// so the constructor alone decides the first screen. Startup work added here could run
        /// while InitializeAsync is still pending.
        /// </summary>
        protected override void OnStart()
        {
        }

        /// <summary>
        /// The platform calls this when the app goes to the background. Nothing is saved here, so
        /// DeviceWidth, DeviceHeight and any navigation state live only in memory. They are lost if
        /// the process is ended while asleep.
        /// </summary>
        protected override void OnSleep()
        {
        }

        /// <summary>
        /// The platform calls this when the app returns to the foreground. Because the method is
        /// empty, the app comes back showing whatever the navigation service already holds, and the
        /// static size fields keep their old values. The constructor does not run again when the
        /// app resumes.
        /// </summary>
        protected override void OnResume()
        {
        }

        /// <summary>
        /// Legally required privacy notice, kept as one string. The pieces are joined exactly as
        /// written, so any space or line break between a heading and its paragraph must be inside
        /// the literals. In these verbatim literals a double quote is written twice and a backslash
        /// is taken literally.
        /// </summary>
        public static string KVKK = 
            @"KİŞİSEL VERİLERİN KORUNMASI VE İŞLENMESİ HAKKINDA BİLGİLENDİRME" +
            @"SOLSATEC (Örnek Ticaret Kurumu) olarak kişisel verilerinizin güvenliği hususuna azami hassasiyet göstermekteyiz. Bu bilinçle, mobil uygulamamızda faydalanan kişi ve kuruluşların SOLSATEC ile ilişkili tüm şahıslara ait her türlü kişisel verilerin 6698 sayılı Kişisel Verilerin Korunması Kanunu (“KVK Kanunu”)’na uygun olarak işlenerek, muhafaza edilmesine büyük önem atfetmekteyiz. Bu sorumluluğumuzun tam idraki ile kişisel verilerinizi aşağıda izah edildiği surette ve mevzuat tarafından emredilen sınırlar çerçevesinde işlemekteyiz." +
            @"Kişisel Verilerin Toplanması, İşlenmesi ve İşleme Amaçları" +
            @"Kişisel verileriniz, SOLSATEC tarafından verilen hizmet, ürün ya da ticari faaliyete bağlı olarak değişkenlik gösterebilmekle beraber; otomatik ya da otomatik olmayan yöntemlerle, ofisler,  internet sitesi, sosyal medya mecraları, mobil uygulamalar ve benzeri vasıtalarla sözlü, yazılı ya da elektronik olarak toplanabilecektir. SOLSATEC’in ürün ve hizmetlerinden yararlandığınız müddetçe oluşturularak ve güncellenerek kişisel verileriniz işlenebilecektir. Ayrıca, SOLSATEC hizmetlerini kullanmak niyetiyle internet sayfamızı kullandığınızda, SOLSATEC mobil uygulamasını kullandığınızda, SOLSATEC’in düzenlediği eğiSOLSATEC, seminer veya organizasyonlara katıldığınızda kişisel verileriniz işlenebilecektir. Toplanan kişisel verileriniz, SOLSATEC tarafından sunulan ürün ve hizmetlerden sizleri faydalandırmak için gerekli çalışmaların ilgili birimlerimiz tarafından yapılması, SOLSATEC tarafından sunulan ürün ve hizmetlerin sizlerin beğeni, kullanım alışkanlıkları ve ihtiyaçlarınıza göre özelleştirilerek sizlere önerilmesi, SOLSATEC ile iş ilişkisi içerisinde olan kişilerin hukuki ve ticari güvenliğinin temini, SOLSATEC’in ticari ve iş stratejilerinin belirlenmesi ve uygulanması ve SOLSATEC’in insan kaynakları politikalarının yürütülmesinin temini amaçlarıyla KVK Kanunu’nun 5. ve 6. maddelerinde belirtilen kişisel veri işleme şartları ve amaçları dâhilinde işlenecektir." +
            @"İşlenen Kişisel Verilerin Kimlere ve Hangi Amaçla Aktarılabileceği" +
            @"Toplanan kişisel verileriniz; SOLSATEC tarafından sunulan ürün ve hizmetlerden sizleri faydalandırmak için gerekli çalışmaların birimlerimiz tarafından yapılması, SOLSATEC tarafından sunulan ürün ve hizmetlerin sizlerin beğeni, kullanım alışkanlıkları ve ihtiyaçlarınıza göre özelleştirilerek sizlere önerilmesi, SOLSATEC ile iş ilişkisi içerisinde olan kişilerin hukuki ve ticari güvenliğinin temini, SOLSATEC’in ticari ve iş stratejilerinin belirlenmesi ve uygulanması ile SOLSATEC’in insan kaynakları politikalarının yürütülmesinin temini amaçlarıyla iş ortaklarımıza, tedarikçilerimize, kanunen yetkili kamu kurumları ve özel kişilere, KVK Kanunu’nun 8. ve 9. maddelerinde belirtilen kişisel veri işleme şartları ve amaçları çerçevesinde aktarılabilecektir.  " +
            @"Kişisel Veri Toplamanın Yöntemi ve Hukuki Sebebi" +
            @"Kişisel verileriniz, her türlü sözlü, yazılı ya da elektronik ortamda, yukarıda yer verilen amaçlar doğrultusunda SOLSATEC tarafından sunulan ürün ve hizmetlerin belirlenen yasal çerçevede sunulabilmesi ve bu kapsamda SOLSATEC’in sözleşme ve yasadan doğan mesuliyetlerini eksiksiz ve doğru bir şekilde yerine getirebilmesi gayesi ile edinilir. Bu hukuki sebeple toplanan kişisel verileriniz KVK Kanunu’nun 5. ve 6. maddelerinde belirtilen kişisel veri işleme şartları ve amaçları kapsamında bu metnin (1) ve (2) numaralı maddelerinde belirtilen amaçlarla da işlenebilmekte ve aktarılabilmektedir." +
            @"Kişisel Veri Sahibinin KVK Kanunu’nun 11. Maddesinde Sayılan Hakları" +
            @"Kişisel veri sahipleri olarak, haklarınıza ilişkin taleplerinizi aşağıda düzenlenen yöntemlerle SOLSATEC’e iletmeniz durumunda, SOLSATEC talebin niteliğine göre talebi en kısa sürede ve en geç otuz gün içinde ücretsiz olarak sonuçlandıracaktır. Ancak, işlemin ayrıca bir maliyeti gerektirmesi halinde, SOLSATEC  tarafından Kişisel Verileri Koruma Kurulu’nca belirlenen tarifedeki ücret alınacaktır." +
            @"Bu kapsamda kişisel veri sahipleri;" +
            @"-Kişisel veri işlenip işlenmediğini öğrenme," +
            @"-Kişisel verileri işlenmişse buna ilişkin bilgi talep etme," +
            @"-Kişisel verilerin işlenme amacını ve bunların amacına uygun kullanılıp kullanılmadığını öğrenme," +
            @"-Yurt içinde veya yurt dışında kişisel verilerin aktarıldığı üçüncü kişileri bilme," +
            @"-Kişisel verilerin eksik veya yanlış işlenmiş olması hâlinde bunların düzeltilmesini isteme ve bu kapsamda yapılan işlemin kişisel verilerin aktarıldığı üçüncü kişilere bildirilmesini isteme," +
            @"-6698 sayılı Kanun ve ilgili diğer kanun hükümlerine uygun olarak işlenmiş olmasına rağmen, işlenmesini gerektiren sebeplerin ortadan kalkması halinde kişisel verilerin silinmesini veya yok edilmesini isteme ve bu kapsamda yapılan işlemin kişisel verilerin aktarıldığı üçüncü kişilere bildirilmesini isteme," +
            @"-İşlenen verilerin münhasıran otomatik sistemler vasıtasıyla analiz edilmesi suretiyle kişinin kendisi aleyhine bir sonucun ortaya çıkmasına itiraz etme," +
            @"Kişisel verilerin kanuna aykırı olarak işlenmesi sebebiyle zarara uğraması halinde zararın giderilmesini talep etme haklarına sahiptir." +
            @"6698 sayılı Kanun’un 13. maddesinin 1. fıkrası gereğince, yukarıda belirtilen haklarınızı kullanmak ile ilgili talebinizi, yazılı veya Kişisel Verileri Koruma Kurulu’nun belirlediği diğer yöntemlerle SOLSATEC’e iletebilirsiniz. Kişisel Verileri Koruma Kurulu, şu aşamada herhangi bir yöntem belirlemediği için, başvurunuzu, 6698 sayılı Kanun gereğince, yazılı olarak SOLSATEC’e iletmeniz gerekmektedir. Bu çerçevede SOLSATEC’e 6698 sayılı Kanun’un 11. maddesi kapsamında yapacağınız başvurularda yazılı olarak başvurunuzu ileteceğiniz kanallar ve usuller aşağıda açıklanmaktadır." +
            @"Yukarıda belirtilen haklarınızı kullanmak için kimliğinizi tespit edici gerekli bilgiler ile 6698 sayılı Kanun’un 11. maddesinde belirtilen haklardan kullanmayı talep ettiğiniz hakkınıza yönelik açıklamalarınızı içeren talebinizi;basvuru@kurum.example adresindeki iletişim adresine kimliğinizi tespit edici belgeler ile bizzat elden veya noter aracılığıyla iletebilirsiniz. ";
    }
}
