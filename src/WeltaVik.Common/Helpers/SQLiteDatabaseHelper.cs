/*
 * Stores the signed-in user's account, product and vault items in a local SQLite file, opening a
 * fresh connection for each call and disposing it when the call ends. CreateTables must run before
 * any row is read or written, and DeleteDatabase removes the whole file, so the tables have to be
 * created again afterwards. Items and their fields are linked only by the ItemKey string, so each
 * call that changes or deletes an item also rewrites or deletes the field rows carrying that key.
 * Values are written as given; only GetDecryptedAllItems decrypts them, through EncDec.
 */
using WeltaVik.Common.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WeltaVik.Common.Helpers
{
    /// <summary>
    /// Keeps the signed-in user's data in one SQLite file under the user's local application data
    /// folder. Field values stay encrypted as the service sent them.
    /// </summary>
    public static class SQLiteDatabaseHelper
    {
        /// <summary>
        /// Computed on every access rather than stored. IfDatabaseExists, CreateTables and
        /// DeleteDatabase depend on it giving the same path that Connect opens.
        /// </summary>
        private static string DatabasePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WeltaVik", "WeltaVik.db");

        /// <summary>
        /// Every caller disposes the connection in a using block. sqlite-net creates the file when
        /// it is absent, but not the folder above it.
        /// </summary>
        private static SQLiteConnection Connect()
        {
            return new SQLiteConnection(DatabasePath);
        }

        /// <summary>
        /// True whenever the file is present, whether or not the tables in it exist.
        /// </summary>
        public static bool IfDatabaseExists()
        {
            return File.Exists(DatabasePath);
        }

        public static void CreateTables()
        {
            // Opening a connection fails when the folder is missing, so the folder is made first.
            // If it already exists, nothing happens.
            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            using (var db = Connect())
            {
                // CreateTable only creates a table that is missing, so calling CreateTables again
                // keeps the stored rows.
                db.CreateTable<UserInfoTable>();
                db.CreateTable<ProductInfo>();
                db.CreateTable<ItemTable>();
                db.CreateTable<ItemFieldTable>();
            }
        }

        public static void DeleteDatabase()
        {
            // File.Delete does not throw for a missing file, but it does throw for a missing
            // folder. The check therefore also covers a first run before CreateTables.
            if (IfDatabaseExists())
            {
                File.Delete(DatabasePath);
            }
        }

        /// <summary>
        /// Adds a row on every call without checking for an existing one. A second call leaves two
        /// rows, and GetUserInfo returns whichever the table yields first. response.Data and its
        /// UserInfo must not be null.
        /// </summary>
        public static void InsertUserInfo(ResponseRoot<UserData> response, string masterPass)
        {
            using (var db = Connect())
            {
                db.Insert(new UserInfoTable
                {
                    UserEmail = response.Data.UserInfo.email,
                    MasterPass = masterPass,
                    Token = response.Data.Token,
                    UserId = response.Data.UserInfo.Id,
                });
            }
        }

        /// <summary>
        /// Null when the table is empty, for example after DeleteAllUserInfo.
        /// </summary>
        public static UserInfoTable GetUserInfo()
        {
            using (var db = Connect())
            {
                return db.Table<UserInfoTable>().FirstOrDefault();
            }
        }

        public static void DeleteAllUserInfo()
        {
            using (var db = Connect())
            {
                db.DeleteAll<UserInfoTable>();
            }
        }

        public static void InsertProductInfo(ResponseRoot<UserData> response)
        {
            using (var db = Connect())
            {
                // Replaces rather than adds, so after this call the table holds one product row,
                // the latest.
                db.DeleteAll<ProductInfo>();
                db.Insert(response.Data.Product);
            }
        }

        /// <summary>
        /// Null when no product has been stored, so productName can only be read after
        /// InsertProductInfo.
        /// </summary>
        public static ProductInfo GetProductInfo()
        {
            using (var db = Connect())
            {
                return db.Table<ProductInfo>().FirstOrDefault();
            }
        }

        public static void InsertItems(List<Items> items)
        {
            using (var db = Connect())
            {
                // All item and field inserts run in one transaction. If any insert throws, none of
                // the items from this call are kept.
                db.RunInTransaction(() =>
                {
                    // Rows are added without checking ItemKey, so inserting the same list twice
                    // stores each item and its fields twice.
                    foreach (var item in items)
                    {
                        db.Insert(new ItemTable
                        {
                            ItemKey = item.key,
                            ItemName = item.item_name,
                            Vault = item.vault,
                            CreatedAt = item.created_at,
                            UserId = item.user_id,
                        });
                        // Passes the same connection so the field inserts join the open
                        // transaction.
                        InsertFields(db, item.key, item.fields);
                    }
                });
            }
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public static List<ItemTable> GetAllDecendingItems()
        {
            using (var db = Connect())
            {
                // CreatedAt puts the newest first. For two items with the same time, the
                // autoincrement Id breaks the tie: Id 7 comes before Id 3.
                return db.Table<ItemTable>().OrderByDescending(i => i.CreatedAt).ThenByDescending(i => i.Id).ToList();
            }
        }

        /// <summary>
        /// An unknown key gives an empty list, not null.
        /// </summary>
        public static List<ItemFieldTable> GetItemFields(string itemKey)
        {
            using (var db = Connect())
            {
                return GetItemFields(db, itemKey);
            }
        }

        public static void UpdateItemInDatabase(Items item)
        {
            using (var db = Connect())
            {
                // Changes the name, vault and user id of rows matching the key, and leaves
                // CreatedAt, Id and the fields alone. An unknown key changes no row and raises no
                // error.
                db.Execute("UPDATE ItemTable SET ItemName = ?, Vault = ?, UserId = ? WHERE ItemKey = ?", item.item_name, item.vault, item.user_id, item.key);
            }
        }

        public static void UpdateFieldsInDatabase(string itemKey, List<Fields> fields)
        {
            using (var db = Connect())
            {
                // The delete and the reinsert run together, so a failed insert brings back the old
                // fields instead of leaving the item with none.
                db.RunInTransaction(() =>
                {
                    // The whole field set is replaced. A null list leaves the item with no fields,
                    // because InsertFields then adds nothing.
                    db.Execute("DELETE FROM ItemFieldTable WHERE ItemKey = ?", itemKey);
                    InsertFields(db, itemKey, fields);
                });
            }
        }

        public static void DeleteItemAndFields(string itemKey)
        {
            using (var db = Connect())
            {
                // Field rows go before the item row. An unknown key deletes nothing in either
                // table.
                db.Execute("DELETE FROM ItemFieldTable WHERE ItemKey = ?", itemKey);
                db.Execute("DELETE FROM ItemTable WHERE ItemKey = ?", itemKey);
            }
        }

        public static void DeleteAllRecords()
        {
            using (var db = Connect())
            {
                // Clears only the two item tables; the user and product rows stay, unlike with
                // DeleteDatabase.
                db.DeleteAll<ItemFieldTable>();
                db.DeleteAll<ItemTable>();
            }
        }

        /// <summary>
        /// A copy of all items with every field value decrypted with the current key.
        /// </summary>
        public static List<Items> GetDecryptedAllItems()
        {
            using (var db = Connect())
            {
                // ToList reads all item rows first. Each item's fields then come from one more
                // query per item on the same open connection. Items keep the table's own order,
                // not the newest-first order. A stored value that is not Base64 makes Decrypt
                // throw, which fails the whole list.
                return db.Table<ItemTable>().ToList().Select(item => new Items
                {
                    key = item.ItemKey,
                    item_name = item.ItemName,
                    vault = item.Vault,
                    created_at = item.CreatedAt,
                    user_id = item.UserId,
                    fields = GetItemFields(db, item.ItemKey).Select(field => new Fields
                    {
                        key = field.FieldKey,
                        value = EncDec.Decrypt(field.FieldValue),
                        type = field.FieldType,
                    }).ToList(),
                }).ToList();
            }
        }

        /// <summary>
        /// Matches on the ItemKey string, the only link between fields and items.
        /// </summary>
        private static List<ItemFieldTable> GetItemFields(SQLiteConnection db, string itemKey)
        {
            return db.Table<ItemFieldTable>().Where(f => f.ItemKey == itemKey).ToList();
        }

        private static void InsertFields(SQLiteConnection db, string itemKey, List<Fields> fields)
        {
            // A null field list inserts nothing instead of throwing, so an item can be stored
            // without fields.
            if (fields == null)
            {
                return;
            }

            // The false argument stops InsertAll from opening its own transaction, so it joins the
            // transaction its caller opened.
            db.InsertAll(fields.Select(field => new ItemFieldTable
            {
                ItemKey = itemKey,
                FieldKey = field.key,
                FieldValue = field.value,
                FieldType = field.type,
            }), false);
        }
    }
}
