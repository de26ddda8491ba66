/*
 * Checks how VaultFetchers and VaultCRUD turn failures from their remote clients into answers with
 * Status false and a Message. One test sends the real remote clients to a wrong path on the
 * service that VaultServiceFixture runs, so each call ends in HTTP 404, and then puts the URL
 * back. The other injects ThrowingRemote, which implements both remote interfaces and fails every
 * call with a chosen exception. With it, the test shows that an ArgumentOutOfRangeException gets
 * its own wording per call, while another exception's message is passed on unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WeltaVik.BLL;
using WeltaVik.Common.Interfaces.IRemoteData;
using WeltaVik.Common.Models;
using WeltaVik.Data.Remote;
using Xunit;

namespace WeltaVik.Tests
{
    /// <summary>
    /// How VaultFetchers and VaultCRUD turn remote failures into answers.
    /// </summary>
    public class VaultErrorMappingTests : IClassFixture<VaultServiceFixture>
    {
        private readonly VaultServiceFixture service;

        /// <summary>
        /// xUnit builds one fixture for the class and hands it in here; by then the fixture has
        /// started the service and set WELTAVIK_API_URL.
        /// </summary>
        public VaultErrorMappingTests(VaultServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public async Task AnotherHttpFailureKeepsItsStatusCode()
        {
            var apiUrl = Environment.GetEnvironmentVariable("WELTAVIK_API_URL");
            // Adding an extra segment to the base URL leaves the host reachable but the paths
            // unknown, so the test expects 404 rather than a connection failure.
            Environment.SetEnvironmentVariable("WELTAVIK_API_URL", apiUrl + "/missing");
            try
            {
                var login = await new VaultFetchers(new RemoteVaults()).AuthenticateAndGetVaults("a@b.c", "x");
                var products = await new VaultCRUD(new RemoteVaultItem()).GetProductsPackage("token");

                Assert.False(login.Status);
                Assert.Equal("HTTP Error: 404", login.Message);
                Assert.False(products.Status);
                Assert.Equal("HTTP Error: 404", products.Message);
            }
            finally
            {
                // The variable is process-wide, so it must be restored even if an assertion fails,
                // or later tests would also be sent to the bad path.
                Environment.SetEnvironmentVariable("WELTAVIK_API_URL", apiUrl);
            }
        }

        [Fact]
        public async Task AnOutOfRangeFailureGetsEachCallsWordingAndOtherFailuresPassOn()
        {
            // One instance serves both wrappers, because ThrowingRemote implements both remote
            // interfaces.
            var outOfRange = new ThrowingRemote(new ArgumentOutOfRangeException("length", "Length cannot be less than zero."));
            var fetchers = new VaultFetchers(outOfRange);
            var crud = new VaultCRUD(outOfRange);

            // The same exception type yields a different text for each call, so changing one
            // method's wording should break only its own assertion.
            Assert.Equal("Invalid credentials", (await fetchers.AuthenticateAndGetVaults("a", "b")).Message);
            Assert.Equal("Please put Valid Values", (await fetchers.SignUp("a", "b")).Message);
            Assert.Equal("Please put Valid email", (await fetchers.ForgotPassword("a")).Message);
            Assert.Equal("Something went wrong, try again later", (await fetchers.Logout("t")).Message);
            Assert.Equal("Please put Valid Values", (await crud.AddItem("t", "notes", new List<NewItem>())).Message);
            Assert.Equal("Something went wrong", (await crud.GetVaults("t", "notes")).Message);

            // A plain Exception is not reworded: its Message becomes the answer's Message, and
            // Status is false.
            var other = await new VaultCRUD(new ThrowingRemote(new Exception("disk full"))).DeleteItem("t", "k");
            Assert.False(other.Status);
            Assert.Equal("disk full", other.Message);
        }

        /// <summary>
        /// A remote client whose every call fails with the given exception.
        /// </summary>
        private sealed class ThrowingRemote : IRemoteVaults, IRemoteVaultItem
        {
            private readonly Exception error;

            public ThrowingRemote(Exception error)
            {
                this.error = error;
            }

            /// <summary>
            /// Task.FromException returns an already faulted task, so the error comes out when the
            /// wrapper awaits it, just as a failed asynchronous request would, not when the method
            /// is called.
            /// </summary>
            private Task<T> Fail<T>() => Task.FromException<T>(error);

            public Task<ResponseRoot<UserData>> AuthenticateAndGetVaults(string email, string password) => Fail<ResponseRoot<UserData>>();
            public Task<ResponseRoot<object>> SignUp(string email, string password) => Fail<ResponseRoot<object>>();
            public Task<ResponseRoot<object>> ForgotPassword(string email) => Fail<ResponseRoot<object>>();
            public Task<ResponseRoot<object>> DeleteAccount(string masterPassword, string token) => Fail<ResponseRoot<object>>();
            public Task<ResponseRoot<object>> Logout(string token) => Fail<ResponseRoot<object>>();
            public Task<ResponseRoot<UserData>> ChangePassword(string token, string currentPassword, string newPassword, string confirmPassword) => Fail<ResponseRoot<UserData>>();
            public Task<ResponseRoot<Items>> AddItem(string token, string vault, List<NewItem> itemLists) => Fail<ResponseRoot<Items>>();
            public Task<ResponseRoot<Items>> EditItem(string token, string itemKey, List<NewItem> updatedItem) => Fail<ResponseRoot<Items>>();
            public Task<ResponseRoot<object>> UpdateBulkItems(string token, List<BulkItems> encryptedItems) => Fail<ResponseRoot<object>>();
            public Task<ResponseRoot<object>> DeleteItem(string token, string itemKey) => Fail<ResponseRoot<object>>();
            public Task<ResponseRoot<VaultData>> GetVaults(string token, string vault) => Fail<ResponseRoot<VaultData>>();
            public Task<ResponseRoot<UserData>> GetUserAndVaults(string token) => Fail<ResponseRoot<UserData>>();
            public Task<ResponseRoot<List<ProductPackages>>> GetProductsPackage(string token) => Fail<ResponseRoot<List<ProductPackages>>>();
        }
    }
}
