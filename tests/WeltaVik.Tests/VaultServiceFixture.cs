using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using WeltaVik.BLL;
using WeltaVik.Common.Helpers;
using WeltaVik.Data.Remote;
using WeltaVik.Stubs.VaultService;
using Xunit;

namespace WeltaVik.Tests
{
    /// <summary>
    /// Starts the vault service stand-in on a free loopback port and points the client at it.
    /// </summary>
    public sealed class VaultServiceFixture : IAsyncLifetime
    {
        private WebApplication app;

        public async Task InitializeAsync()
        {
            app = VaultServiceApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await app.StartAsync();
            Environment.SetEnvironmentVariable("WELTAVIK_API_URL", app.Urls.First() + "/v1");
        }

        public async Task DisposeAsync()
        {
            await app.StopAsync();
        }

        // The classes as DI.cs joins them.
        public VaultFetchers Fetchers => new VaultFetchers(new RemoteVaults());

        public VaultCRUD Crud => new VaultCRUD(new RemoteVaultItem());

        public static string NewEmail() => Guid.NewGuid().ToString("N") + "@example.test";

        /// <summary>
        /// Signs a new user up and logs in, sending the password hashed as the login view does;
        /// gives the token.
        /// </summary>
        public async Task<string> SignUpAndLogin(string email, string password = "pass1234")
        {
            await Fetchers.SignUp(email, EncDec.ComputeSha256Hash(password));
            var login = await Fetchers.AuthenticateAndGetVaults(email, EncDec.ComputeSha256Hash(password));
            return login.Data.Token;
        }
    }
}
