/*
 * A static service locator over one Autofac container. RegisterDependencies builds the container
 * and stores it, and ViewModelLocator later resolves view models through Resolve(Type). Both
 * Resolve overloads throw until Initialize has run, so RegisterDependencies, or Initialize with a
 * container built elsewhere, must be called before any view with AutoWireViewModel is created.
 */
using System;
using Autofac;
using TorriTra.Services.Announcement;
using TorriTra.Services.Currency;
using TorriTra.Services.Dialog;
using TorriTra.Services.MyDevice;
using TorriTra.Services.MyProfile;
using TorriTra.Services.MyShare;
using TorriTra.Services.Navigation;
using TorriTra.Services.NotificationSetting;
using TorriTra.Services.OnlineOperation;
using TorriTra.ViewModels;

namespace TorriTra
{
    public static class AppContainer
    {
        /// <summary>
        /// Set only by Initialize; read only after the isInitialized check in the Resolve
        /// overloads.
        /// </summary>
        static IContainer _container;
        static bool isInitialized;

        /// <summary>
        /// Builds a new container with the services and the view models NavigationService maps, and
        /// initializes this wrapper with it. NavigationService holds the page state, so there is one.
        /// </summary>
        public static void RegisterDependencies()
        {
            var builder = new ContainerBuilder();

            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            // These registrations give no lifetime, so Autofac builds a new instance for every
            // resolve and for every constructor that asks for one.
            builder.RegisterType<DialogService>().As<IDialogService>();
            builder.RegisterType<AnnouncementService>().As<IAnnouncementService>();
            builder.RegisterType<CurrencyService>().As<ICurrencyService>();
            builder.RegisterType<DeviceService>().As<IDeviceService>();
            builder.RegisterType<ProfileService>().As<IProfileService>();
            builder.RegisterType<ShareService>().As<IShareService>();
            builder.RegisterType<NotificationSettingsService>().As<INotificationSettingsService>();
            builder.RegisterType<OnlineOperationService>().As<IOnlineOperationService>();

            // View models are registered as their own type, so they can be resolved by concrete
            // Type. Autofac fills their constructor parameters from the interfaces registered
            // above.
            builder.RegisterType<MainViewModel>();
            builder.RegisterType<AnnouncementViewModel>();
            builder.RegisterType<OnlineSupportViewModel>();
            builder.RegisterType<ContactViewModel>();
            builder.RegisterType<OnlineOperationViewModel>();
            builder.RegisterType<AnnouncementDetailViewModel>();
            builder.RegisterType<OnlineOperationDetailViewModel>();
            builder.RegisterType<UserGroupViewModel>();
            builder.RegisterType<MyProfileViewModel>();
            builder.RegisterType<SettingsViewModel>();
            builder.RegisterType<SytefenMobilViewModel>();

            Initialize(builder.Build());
        }

        /// <summary>
        /// Replaces any earlier container by plain assignment and does not dispose it.
        /// </summary>
        public static void Initialize(IContainer container)
        {
            _container = container;
            isInitialized = true;
        }
        public static object Resolve(Type typeName)
        {
            // Autofac itself throws when asked for a type that was never registered, for example a
            // view model missing from the list above.
            if (!isInitialized) { throw new Exception("Dependency Engine is not initialized."); }

            return _container.Resolve(typeName);
        }
        public static T Resolve<T>()
        {
            if (!isInitialized) { throw new Exception("Dependency Engine is not initialized."); }

            return _container.Resolve<T>();
        }
    }
}
