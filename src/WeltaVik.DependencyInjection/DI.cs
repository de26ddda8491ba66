/*
 * Builds one Microsoft.Extensions.DependencyInjection service provider for the app and hands it to
 * IoC. Callers create IMapping values with the Map overloads and pass them to Initialize.
 * Initialize registers fixed groups of view models, BLL services, remote data providers and
 * diagnostics, then appends the caller's mappings and builds the provider. The registration
 * helpers are chained extension methods, and each returns the collection it was given. Only the
 * first successful Initialize call has any effect; later calls return at once and their mappings
 * are ignored.
 */
using WeltaVik.BLL;
using WeltaVik.Common.Enums;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDiagnostics;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IMapping;
using WeltaVik.Common.Interfaces.IRemoteData;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Models;
using WeltaVik.DependencyInjection.Properties;
using WeltaVik.Diagnostics;
using WeltaVik.Data.Remote;
using WeltaVik.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;

namespace WeltaVik.DependencyInjection
{
    public static class DI
    {
        /// <summary>
        /// Set only after IoC.InitServices returns, so if building the provider throws, the flag
        /// stays false and a later Initialize call runs the whole registration again.
        /// </summary>
        private static bool IsInitialized { get; set; }

        /// <summary>
        /// Defaults to Singleton. The constraint Implementation : class, Base makes the compiler
        /// reject an implementation that is not assignable to Base. The mapping is only recorded
        /// here and nothing is registered until it is passed to Initialize.
        /// </summary>
        public static IMapping Map<Base, Implementation>(DependencyLife life = DependencyLife.Singleton) 
            where Base : class
            where Implementation : class, Base
        {
            return new Mapping<Base, Implementation>(life);
        }

        /// <summary>
        /// AddOtherMappings registers Type as its own service whenever a mapping's BaseType is
        /// null.
        /// </summary>
        public static IMapping Map<Implementation>(DependencyLife life = DependencyLife.Singleton)
            where Implementation : class
        {
            return new Mapping<Implementation>(life);
        }

        public static void Initialize(params IMapping[] mappings)
        {
            if (IsInitialized)
            {
                return;
            }

            // The fixed groups are added before the caller's mappings. Add (not TryAdd) keeps
            // every registration, and a single GetService returns the last one for a service type.
            // So a caller mapping for an interface already listed here wins for plain resolution,
            // while GetServices still yields both.
            var serviceProvider = new ServiceCollection()
                .AddViewModels()
                .AddBLLs()
                .AddLocalDataProviders()
                .AddRemoteDataProviders()
                .AddDiagnostics()
                .AddOtherMappings(mappings)
                .BuildServiceProvider();

            IoC.InitServices(serviceProvider);
            // Set last, so a failure in any step above leaves Initialize retryable.
            IsInitialized = true;
        }

        private static IServiceCollection AddDiagnostics(this IServiceCollection collection)
        {
            return collection
                .AddSingleton<IAppCenterManager, AppCenterManager>();
        }

        private static IServiceCollection AddBLLs(this IServiceCollection collection)
        {
            // Transient, so each resolution creates a new instance.
            return collection
                .AddTransient<IVaultFetchers, VaultFetchers>()
                .AddTransient<IVaultCRUD, VaultCRUD>();
        }

        private static IServiceCollection AddLocalDataProviders(this IServiceCollection collection)
        {
            // Returns the collection unchanged, so this step registers no services.
            return collection;
        }

        private static IServiceCollection AddRemoteDataProviders(this IServiceCollection collection)
        {
            return collection
                .AddTransient<IRemoteVaults, RemoteVaults>()
                .AddTransient<IRemoteVaultItem, RemoteVaultItem>();
        }

        private static IServiceCollection AddViewModels(this IServiceCollection collection)
        {
            // Singletons give one shared instance with kept state for the provider's lifetime. The
            // dialog and both country view models are transient, so each resolution of them gets a
            // fresh instance.
            return collection
                .AddSingleton<IMainViewModel, MainViewModel>()
                .AddSingleton<ILoginViewModel, LoginViewModel>()
                .AddSingleton<IHomeViewModel, HomeViewModel>()
                .AddSingleton<IForgotPasswordViewModel, ForgotPasswordViewModel>()
                .AddSingleton<IForgotPasswordCodeViewModel, ForgotPasswordCodeViewModel>()
                .AddSingleton<INewPasswordViewModel, NewPasswordViewModel>()
                .AddSingleton<ICreateMasterPasswordViewModel, CreateMasterPasswordViewModel>()
                .AddSingleton<IEnterMasterPasswordViewModel, EnterMasterPasswordViewModel>()
                .AddSingleton<IAddItemViewModel, AddItemViewModel>()
                .AddSingleton<ISplashViewModel, SplashViewModel>()
                .AddSingleton<IAllEntriesViewModel, AllEntriesViewModel>()
                .AddSingleton<IAddPasswordViewModel, AddPasswordViewModel>()
                .AddSingleton<IAddBankAccountViewModel, AddBankAccountViewModel>()
                .AddSingleton<IAddNotesViewModel, AddNotesViewModel>()
                .AddSingleton<IAddContactViewModel, AddContactViewModel>()
                .AddSingleton<IAddPaymentCardViewModel, AddPaymentCardViewModel>()
                .AddSingleton<IAddWiFiViewModel, AddWiFiViewModel>()
                .AddSingleton<IAddDriverLicenseViewModel, AddDriverLicenseViewModel>()
                .AddSingleton<IAddPassportViewModel, AddPassportViewModel>()
                .AddSingleton<IVaultListViewModel, VaultListViewModel>()
                .AddSingleton<IProductPackageViewModel, ProductPackageViewModel>()
                .AddSingleton<IChangePasswordViewModel, ChangePasswordViewModel>()
                .AddTransient<IDialogViewModel, DialogViewModel>()
                .AddSingleton<ISearchableListViewModel, SearchableListViewModel>()
                .AddTransient<ICountriesViewModel, CountriesViewModel>()
                .AddTransient<ICountriesCodeViewModel, CountriesCodeViewModel>()
                .AddSingleton<IAddSSHKeyViewModel, AddSSHKeyViewModel>()
                .AddSingleton<IPasswordsViewModel, PasswordsViewModel>()
                .AddSingleton<IGeneratePasswordViewModel, GeneratePasswordViewModel>()
                .AddSingleton<IAccountSettingViewModel, AccountSettingViewModel>()
                .AddSingleton<ISignUpViewModel, SignUpViewModel>();
        }

        private static IServiceCollection AddOtherMappings(this IServiceCollection collection, IMapping[] mappings)
        {
            // Calling Initialize with no arguments gives an empty array rather than null; null
            // only arrives when it is passed explicitly.
            if (mappings == null)
            {
                return collection;
            }

            foreach (var mapping in mappings)
            {
                var baseType = mapping.BaseType;
                var type = mapping.Type;
                // A DependencyLife value outside these three cases matches no branch, so that
                // mapping is skipped without any registration.
                switch (mapping.DependencyLife)
                {
                    case DependencyLife.Singleton:
                        // For example, Map<IFoo, Foo>() registers Foo as the singleton for IFoo,
                        // while a mapping with a null BaseType registers Foo as its own service.
                        collection = baseType == null
                            ? collection.AddSingleton(type)
                            : collection.AddSingleton(baseType, type);

                        break;
                    case DependencyLife.Transient:
                        collection = baseType == null
                            ? collection.AddTransient(type)
                            : collection.AddTransient(baseType, type);
                        break;
                    case DependencyLife.Scoped:
                        collection = baseType == null
                            ? collection.AddScoped(type)
                            : collection.AddScoped(baseType, type);
                        break;
                }
            }
            return collection;
        }
    }
}
