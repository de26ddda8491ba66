/*
 * Holds one service provider for the whole program. InitServices must run before Get, which
 * returns null for an unregistered reference type.
 */
using System;

namespace WeltaVik.Common.Helpers
{
    public static class IoC
    {
        private static IServiceProvider ServiceProvider { get; set; }

        public static void InitServices(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public static T Get<T>()
        {
            return (T)ServiceProvider.GetService(typeof(T));
        }
    }
}
