/*
 * Tests SQLiteDatabaseHelper against a temporary data folder, with the key of user 42. The tests
 * cover storing and reading back what a login saves, editing and deleting items, clearing and
 * deleting the database, replacing the stored product, and building a decrypted copy of all items.
 * Field values are encrypted by the Item helper, so the tests compare results through
 * EncDec.Decrypt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Models;
using Xunit;

namespace WeltaVik.Tests
{
    public class SQLiteDatabaseHelperTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these two calls run before every test.
        /// </summary>
        public SQLiteDatabaseHelperTests()
        {
            TestSession.UseTemporaryDataFolder();
            TestSession.SetKey("42", "secret-pass");
        }

        /// <summary>
        /// Values are encrypted under the key set in the constructor, as stored items are. The
        /// minute orders created_at: minute 9 is newer than 5, which is newer than 1.
        /// </summary>
        private static Items Item(string key, string vault, int minute, params (string key, string value)[] fields)
        {
            return new Items
            {
                key = key,
                item_name = vault,
                vault = vault,
                created_at = new DateTime(2026, 5, 1, 10, minute, 0, DateTimeKind.Utc),
                user_id = 42,
                fields = fields.Select(f => new Fields { key = f.key, value = EncDec.Encrypt(f.value), type = "text" }).ToList(),
            };
        }

        /// <summary>
        /// Builds a successful login answer for user 42 with token "tok" and the free product. Each
        /// call returns a new object, so a test can change one answer without touching another.
        /// </summary>
        private static ResponseRoot<UserData> LoginAnswer()
        {
            return new ResponseRoot<UserData>
            {
                Status = true,
                Data = new UserData
                {
                    Token = "tok",
                    UserInfo = new UserInfo { Id = 42, email = "a@b.c" },
                    Product = new ProductInfo { productName = "Free", identifier = "com.weltavik.free" },
                },
            };
        }

        [Fact]
        public void KeepsWhatLoginStoresAndGivesItBack()
        {
            // Deleting first lets the existence check start from no database, whatever an earlier
            // test left behind.
            SQLiteDatabaseHelper.DeleteDatabase();
            Assert.False(SQLiteDatabaseHelper.IfDatabaseExists());

            SQLiteDatabaseHelper.CreateTables();
            // The second argument, "hash", comes back as MasterPass in the check below.
            SQLiteDatabaseHelper.InsertUserInfo(LoginAnswer(), "hash");
            SQLiteDatabaseHelper.InsertProductInfo(LoginAnswer());
            SQLiteDatabaseHelper.InsertItems(new List<Items>
            {
                Item("old", "notes", 1, ("notes_title", "Old note")),
                Item("new", "passwords", 9, ("passwords_title", "Mail"), ("passwords_password", "pw")),
                Item("mid", "notes", 5, ("notes_title", "Mid note")),
            });

            Assert.True(SQLiteDatabaseHelper.IfDatabaseExists());
            var user = SQLiteDatabaseHelper.GetUserInfo();
            Assert.Equal(("a@b.c", "hash", "tok", 42), (user.UserEmail, user.MasterPass, user.Token, user.UserId));
            var product = SQLiteDatabaseHelper.GetProductInfo();
            Assert.Equal(("Free", "com.weltavik.free"), (product.productName, product.identifier));
            // The items went in as old (minute 1), new (9) and mid (5). The result new, mid, old
            // follows created_at descending, not insertion order and not key order.
            var items = SQLiteDatabaseHelper.GetAllDecendingItems();
            Assert.Equal(new[] { "new", "mid", "old" }, items.Select(i => i.ItemKey));
            Assert.Equal("passwords", items[0].Vault);
            var fields = SQLiteDatabaseHelper.GetItemFields("new");
            // Fields come back in the order they were given, and their values stay encrypted,
            // which is why Decrypt is needed.
            Assert.Equal(new[] { "passwords_title", "passwords_password" }, fields.Select(f => f.FieldKey));
            Assert.Equal("Mail", EncDec.Decrypt(fields[0].FieldValue));
        }

        [Fact]
        public void EditsAndDeletesItemsClearsThemAndDeletesTheFile()
        {
            SQLiteDatabaseHelper.CreateTables();
            SQLiteDatabaseHelper.InsertItems(new List<Items>
            {
                Item("a", "notes", 1, ("notes_title", "A"), ("notes_notes", "text")),
                Item("b", "notes", 2, ("notes_title", "B")),
            });

            // This reuses key "a" but has only one field and a changed item_name.
            var edited = Item("a", "notes", 1, ("notes_title", "A2"));
            edited.item_name = "renamed";
            SQLiteDatabaseHelper.UpdateItemInDatabase(edited);
            // The item row and its fields are updated in separate calls. Afterwards "a" has just
            // the one field "A2", so its notes_notes field is gone, while b keeps its single
            // field.
            SQLiteDatabaseHelper.UpdateFieldsInDatabase("a", edited.fields);
            Assert.Equal("renamed", SQLiteDatabaseHelper.GetAllDecendingItems().Single(i => i.ItemKey == "a").ItemName);
            Assert.Equal("A2", EncDec.Decrypt(Assert.Single(SQLiteDatabaseHelper.GetItemFields("a")).FieldValue));
            Assert.Single(SQLiteDatabaseHelper.GetItemFields("b"));

            // This removes both the item row and its fields.
            SQLiteDatabaseHelper.DeleteItemAndFields("a");
            Assert.Equal("b", Assert.Single(SQLiteDatabaseHelper.GetAllDecendingItems()).ItemKey);
            Assert.Empty(SQLiteDatabaseHelper.GetItemFields("a"));

            // Clearing empties both items and fields. Only DeleteDatabase then makes the existence
            // check false.
            SQLiteDatabaseHelper.DeleteAllRecords();
            Assert.Empty(SQLiteDatabaseHelper.GetAllDecendingItems());
            Assert.Empty(SQLiteDatabaseHelper.GetItemFields("b"));

            SQLiteDatabaseHelper.DeleteDatabase();
            Assert.False(SQLiteDatabaseHelper.IfDatabaseExists());
        }

        [Fact]
        public void ARefreshReplacesTheStoredProduct()
        {
            SQLiteDatabaseHelper.CreateTables();
            SQLiteDatabaseHelper.InsertProductInfo(LoginAnswer());
            var refreshed = LoginAnswer();
            refreshed.Data.Product = new ProductInfo { productName = "Premium", identifier = "com.weltavik.premium" };

            // A second insert replaces the stored product instead of adding to it, so
            // GetProductInfo now gives the Premium identifier.
            SQLiteDatabaseHelper.InsertProductInfo(refreshed);

            Assert.Equal("com.weltavik.premium", SQLiteDatabaseHelper.GetProductInfo().identifier);
        }

        [Fact]
        public void GivesADecryptedCopyOfAllItems()
        {
            SQLiteDatabaseHelper.CreateTables();
            // The empty notes value checks that "" survives, since EncDec maps "" to "" in both
            // directions.
            SQLiteDatabaseHelper.InsertItems(new List<Items> { Item("w", "wifi-password", 3, ("wifi-password_title", "Home"), ("wifi-password_notes", "")) });

            var item = Assert.Single(SQLiteDatabaseHelper.GetDecryptedAllItems());

            Assert.Equal(("w", "wifi-password", 42), (item.key, item.vault, item.user_id));
            Assert.Equal(new[] { "Home", "" }, item.fields.Select(f => f.value));
            // Only the returned copy is decrypted; the stored field value stays encrypted.
            Assert.NotEqual("Home", SQLiteDatabaseHelper.GetItemFields("w")[0].FieldValue);
        }
    }
}
