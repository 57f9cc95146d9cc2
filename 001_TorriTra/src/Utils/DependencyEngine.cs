using System;
using Autofac;

namespace TorriTra.Utils
{
    /// <summary>
    /// A static wrapper around an Autofac container for code that cannot take constructor
    /// injection.
    /// </summary>
    public static class DependencyEngine
    {
        static IContainer _container;
        static bool isInitialized;
        public static void Initialize(IContainer container)
        {
            _container = container;
            isInitialized = true;
        }
        /// <summary>
        /// Throws until Initialize has run; after that, resolution failures come from Autofac.
        /// </summary>
        public static object Resolve(Type typeName)
        {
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
