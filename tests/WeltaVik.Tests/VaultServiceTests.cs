/*
 * Runs each account and item job through VaultFetchers and VaultCRUD against the service that
 * VaultServiceFixture starts, with one fixture shared by every test in the class. Most tests sign
 * up a fresh user under a random email through SignUpAndLogin, so their data stays apart and test
 * order does not matter. Passwords travel as SHA-256 hashes from EncDec, so a later call must hash
 * the same plain text to match. Refusals are checked as Status false with either "HTTP Error:
 * <code>" or the service's own message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Models;
using Xunit;

namespace WeltaVik.Tests
{
    /// <summary>
    /// The account and item jobs through VaultFetchers and VaultCRUD, against the stand-in.
    /// </summary>
    public class VaultServiceTests : IClassFixture<VaultServiceFixture>
    {
        private readonly VaultServiceFixture service;

        public VaultServiceTests(VaultServiceFixture service)
        {
            this.service = service;
        }

        /// <summary>
        /// Builds a note shaped as two fields, with an empty notes_notes value; other tests also
        /// add it to the passwords vault, since the vault is named separately.
        /// </summary>
        private static List<NewItem> Note(string title) =>
            new List<NewItem> { new NewItem { key = "notes_title", value = title }, new NewItem { key = "notes_notes", value = "" } };

        [Fact]
        public async Task SignsUp()
        {
            // The password is hashed first, as the login view does, so the service never gets the
            // plain text.
            var answer = await service.Fetchers.SignUp(VaultServiceFixture.NewEmail(), EncDec.ComputeSha256Hash("pw12345"));

            Assert.True(answer.Status);
        }

        [Fact]
        public async Task LogsInWithTokenUserFoldersAndProduct()
        {
            var email = VaultServiceFixture.NewEmail();
            var token = await service.SignUpAndLogin(email);
            // The item is added before logging in again, so the login answer has a non-empty
            // folder list to check.
            await service.Crud.AddItem(token, "notes", Note("n1"));

            var login = await service.Fetchers.AuthenticateAndGetVaults(email, EncDec.ComputeSha256Hash("pass1234"));

            Assert.True(login.Status);
            Assert.False(string.IsNullOrEmpty(login.Data.Token));
            Assert.Equal(email, login.Data.UserInfo.email);
            Assert.True(login.Data.UserInfo.Id > 0);
            // Only the notes vault holds an item, so exactly one folder is expected, named after
            // that vault.
            var folder = Assert.Single(login.Data.Folders);
            Assert.Equal("notes", folder.name);
            Assert.Equal("n1", Assert.Single(folder.items).fields.Single(f => f.key == "notes_title").value);
            // A newly signed-up account is expected to carry the free product.
            Assert.Equal("com.weltavik.free", login.Data.Product.identifier);
        }

        [Fact]
        public async Task SendsTheForgotPasswordMail()
        {
            var email = VaultServiceFixture.NewEmail();
            await service.SignUpAndLogin(email);

            Assert.True((await service.Fetchers.ForgotPassword(email)).Status);
        }

        [Fact]
        public async Task ChangesThePasswordAndAnswersANewToken()
        {
            var email = VaultServiceFixture.NewEmail();
            // A plain password is given here; SignUpAndLogin hashes it before sending.
            var oldToken = await service.SignUpAndLogin(email, "old-pass");
            var newHash = EncDec.ComputeSha256Hash("new-pass");

            // The arguments are the current hash, the new hash and its confirmation, so the last
            // two must match.
            var answer = await service.Fetchers.ChangePassword(oldToken, EncDec.ComputeSha256Hash("old-pass"), newHash, newHash);

            Assert.True(answer.Status);
            Assert.Equal(email, answer.Data.UserInfo.email);
            Assert.True((await service.Crud.GetUserAndVaults(answer.Data.Token)).Status);
            // After the change, only the newly issued token is accepted; the old one is refused
            // with 401.
            Assert.Equal("HTTP Error: 401", (await service.Crud.GetUserAndVaults(oldToken)).Message);
            Assert.True((await service.Fetchers.AuthenticateAndGetVaults(email, newHash)).Status);
        }

        [Fact]
        public async Task LogsOut()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());

            Assert.True((await service.Fetchers.Logout(token)).Status);
            // Logging out revokes the token, so the same token is then refused.
            Assert.Equal("HTTP Error: 401", (await service.Crud.GetUserAndVaults(token)).Message);
        }

        [Fact]
        public async Task DeletesTheAccount()
        {
            var email = VaultServiceFixture.NewEmail();
            var token = await service.SignUpAndLogin(email, "pw-delete");

            // DeleteAccount takes the hashed master password first and the token second, the
            // reverse of the other calls.
            var answer = await service.Fetchers.DeleteAccount(EncDec.ComputeSha256Hash("pw-delete"), token);

            Assert.True(answer.Status);
            // Once the account is deleted, the same credentials no longer log in.
            Assert.False((await service.Fetchers.AuthenticateAndGetVaults(email, EncDec.ComputeSha256Hash("pw-delete"))).Status);
        }

        [Fact]
        public async Task AddsAnItem()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());

            var answer = await service.Crud.AddItem(token, "passwords", new List<NewItem> { new NewItem { key = "passwords_title", value = "enc-title" } });

            Assert.True(answer.Status);
            // The item key is assigned by the service, and the other fields echo the vault and
            // owner.
            Assert.False(string.IsNullOrEmpty(answer.Data.key));
            Assert.Equal("passwords", answer.Data.vault);
            Assert.True(answer.Data.user_id > 0);
            Assert.Equal("enc-title", Assert.Single(answer.Data.fields).value);
        }

        [Fact]
        public async Task EditsAnItem()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());
            var added = await service.Crud.AddItem(token, "notes", Note("before"));

            var answer = await service.Crud.EditItem(token, added.Data.key, Note("after"));

            Assert.True(answer.Status);
            // Editing by key keeps the key and replaces the field values.
            Assert.Equal(added.Data.key, answer.Data.key);
            Assert.Equal("after", answer.Data.fields.Single(f => f.key == "notes_title").value);
        }

        [Fact]
        public async Task GetsTheItemsOfAVault()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());
            await service.Crud.AddItem(token, "notes", Note("a"));
            await service.Crud.AddItem(token, "notes", Note("b"));
            // An item in another vault checks that GetVaults filters by vault, so items_count is
            // 2, not 3.
            await service.Crud.AddItem(token, "passwords", Note("other vault"));

            var answer = await service.Crud.GetVaults(token, "notes");

            Assert.True(answer.Status);
            Assert.Equal(2, answer.Data.items_count);
            Assert.All(answer.Data.items, i => Assert.Equal("notes", i.vault));
        }

        [Fact]
        public async Task GetsTheUserDataWithVaults()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());
            await service.Crud.AddItem(token, "notes", Note("a"));
            await service.Crud.AddItem(token, "passwords", Note("b"));

            var answer = await service.Crud.GetUserAndVaults(token);

            Assert.True(answer.Status);
            Assert.Equal(new[] { "notes", "passwords" }, answer.Data.Folders.Select(f => f.name).OrderBy(n => n));
            Assert.Equal("com.weltavik.free", answer.Data.Product.identifier);
        }

        [Fact]
        public async Task UpdatesSeveralItemsInBulk()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());
            var first = (await service.Crud.AddItem(token, "notes", Note("one"))).Data;
            var second = (await service.Crud.AddItem(token, "passwords", Note("two"))).Data;

            // Each item gets one field whose value is built from its own key: an item with key k
            // gets "re-k". This lets the later check tell which item received which value.
            var answer = await service.Crud.UpdateBulkItems(token, new[] { first, second }.Select(i => new BulkItems
            {
                folder = "",
                vault = i.vault,
                item = i.key,
                fields = new List<Fields> { new Fields { key = "notes_title", value = "re-" + i.key, type = "text" } },
            }).ToList());

            Assert.True(answer.Status);
            // The items are read back across every folder, since the two items sit in different
            // vaults.
            var items = (await service.Crud.GetUserAndVaults(token)).Data.Folders.SelectMany(f => f.items).ToList();
            Assert.Equal(2, items.Count);
            // Assert.Single shows the bulk update replaced the whole field list: each note began
            // with two fields and now has only the one that was sent.
            Assert.All(items, i => Assert.Equal("re-" + i.key, Assert.Single(i.fields).value));
        }

        [Fact]
        public async Task DeletesAnItem()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());
            var added = await service.Crud.AddItem(token, "notes", Note("gone"));

            Assert.True((await service.Crud.DeleteItem(token, added.Data.key)).Status);
            // After the delete, the notes vault still comes back with an empty item list rather
            // than a null Data.
            Assert.Empty((await service.Crud.GetVaults(token, "notes")).Data.items);
        }

        [Fact]
        public async Task ListsTheProducts()
        {
            var token = await service.SignUpAndLogin(VaultServiceFixture.NewEmail());

            var answer = await service.Crud.GetProductsPackage(token);

            Assert.True(answer.Status);
            Assert.NotEmpty(answer.Data);
            // Every package must have a positive plan_id and at least one feature.
            Assert.All(answer.Data, p => Assert.True(p.plan_id > 0 && p.Features.Count > 0));
        }

        [Fact]
        public async Task ARejectedLoginAndARefusedTokenComeBackAsHttpError401()
        {
            var email = VaultServiceFixture.NewEmail();
            await service.SignUpAndLogin(email, "right-pass");

            var login = await service.Fetchers.AuthenticateAndGetVaults(email, EncDec.ComputeSha256Hash("wrong-pass"));
            // An invented token checks the item calls, next to a wrong password for login; both
            // are expected to come back as 401.
            var items = await service.Crud.AddItem("not-a-token", "notes", Note("x"));

            Assert.False(login.Status);
            Assert.Equal("HTTP Error: 401", login.Message);
            Assert.False(items.Status);
            Assert.Equal("HTTP Error: 401", items.Message);
        }

        [Fact]
        public async Task RefusalsComeBackWithTheServiceMessage()
        {
            var email = VaultServiceFixture.NewEmail();
            var token = await service.SignUpAndLogin(email, "pw-1");
            var newHash = EncDec.ComputeSha256Hash("pw-2");

            // Signing up again with an address already in use is refused, and the service's own
            // text is passed on as the Message.
            var signUp = await service.Fetchers.SignUp(email, EncDec.ComputeSha256Hash("pw-3"));
            // A wrong current password makes the change fail, even though the new hash and its
            // confirmation match.
            var change = await service.Fetchers.ChangePassword(token, EncDec.ComputeSha256Hash("not-pw-1"), newHash, newHash);

            Assert.False(signUp.Status);
            Assert.Contains("already been taken", signUp.Message);
            Assert.False(change.Status);
            Assert.Contains("current password is not correct", change.Message);
        }
    }
}
