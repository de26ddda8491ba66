// Stand-in for the vault web service (see VaultServiceApp.cs): the users, their sessions and their
// items, in memory. Field values are kept as the client sends them, already encrypted.
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace WeltaVik.Stubs.VaultService
{
    internal sealed class VaultStore
    {
        // The billing stand-in: every user has the free product, and nothing changes it.
        private const string FreeProductName = "Free";
        private const string FreeProductIdentifier = "com.weltavik.free";

        private readonly object gate = new object();
        private readonly Dictionary<string, User> usersByEmail = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, User> usersByToken = new Dictionary<string, User>();
        private readonly JsonElement products;
        private int lastUserId;

        public VaultStore(JsonElement products)
        {
            this.products = products;
        }

        internal sealed class User
        {
            public int Id;
            public string Email;
            public string PasswordHash;
            public Dictionary<string, Item> Items = new Dictionary<string, Item>();
        }

        internal sealed class Item
        {
            public string Key;
            public string Vault;
            public DateTime CreatedAt;
            public List<FieldValue> Fields;
        }

        public IResult SignUp(string email, string password)
        {
            lock (gate)
            {
                if (string.IsNullOrWhiteSpace(email) || string.IsNullOrEmpty(password))
                {
                    return Answer(false, "Email and password are required.");
                }

                if (usersByEmail.ContainsKey(email))
                {
                    return Answer(false, "The email has already been taken.");
                }

                usersByEmail[email] = new User { Id = ++lastUserId, Email = email, PasswordHash = Hash(password) };
                return Answer(true, "Your account has been created. Please log in.");
            }
        }

        public IResult Login(string email, string password)
        {
            lock (gate)
            {
                if (email == null || !usersByEmail.TryGetValue(email, out var user) || user.PasswordHash != Hash(password))
                {
                    return Results.Unauthorized();
                }

                return Answer(true, "Logged in.", UserDataOf(user, NewToken(user)));
            }
        }

        public IResult ForgotPassword(string email)
        {
            lock (gate)
            {
                return email != null && usersByEmail.ContainsKey(email)
                    ? Answer(true, "A password reset link has been sent to your email.")
                    : Answer(false, "No account was found for this email.");
            }
        }

        /// <summary>
        /// Runs the action for the user whose bearer token the request carries; a missing or
        /// unknown token answers 401.
        /// </summary>
        public IResult Authorized(HttpRequest request, Func<User, string, IResult> action)
        {
            var header = request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ", StringComparison.Ordinal) ? header.Substring(7).Trim() : null;
            lock (gate)
            {
                return token != null && usersByToken.TryGetValue(token, out var user)
                    ? action(user, token)
                    : Results.Unauthorized();
            }
        }

        public IResult Logout(string token)
        {
            usersByToken.Remove(token);
            return Answer(true, "Logged out.");
        }

        public IResult DeleteAccount(User user, string masterPassword)
        {
            if (user.PasswordHash != Hash(masterPassword))
            {
                return Answer(false, "The master password is not correct.");
            }

            EndSessions(user);
            usersByEmail.Remove(user.Email);
            return Answer(true, "Your account has been deleted.");
        }

        public IResult ChangePassword(User user, string currentPassword, string newPassword, string confirmPassword)
        {
            if (user.PasswordHash != Hash(currentPassword))
            {
                return Answer(false, "The current password is not correct.");
            }

            if (string.IsNullOrEmpty(newPassword) || newPassword != confirmPassword)
            {
                return Answer(false, "The new password and the confirm password do not match.");
            }

            user.PasswordHash = Hash(newPassword);
            EndSessions(user);
            return Answer(true, "Your password has been changed.", UserDataOf(user, NewToken(user)));
        }

        public IResult UserData(User user, string token)
        {
            return Answer(true, "User data.", UserDataOf(user, token));
        }

        public IResult Products()
        {
            return Answer(true, "Products.", products);
        }

        public IResult AddItem(User user, string vault, List<FieldValue> fields)
        {
            var item = new Item { Key = Guid.NewGuid().ToString("N"), Vault = vault, CreatedAt = DateTime.UtcNow, Fields = fields ?? new List<FieldValue>() };
            user.Items[item.Key] = item;
            return Answer(true, "The item has been added.", ItemOf(user, item));
        }

        public IResult EditItem(User user, string itemKey, List<FieldValue> fields)
        {
            if (!user.Items.TryGetValue(itemKey, out var item))
            {
                return Answer(false, "The item was not found.");
            }

            item.Fields = fields ?? new List<FieldValue>();
            return Answer(true, "The item has been updated.", ItemOf(user, item));
        }

        public IResult DeleteItem(User user, string itemKey)
        {
            return user.Items.Remove(itemKey)
                ? Answer(true, "The item has been deleted.")
                : Answer(false, "The item was not found.");
        }

        public IResult GetVault(User user, string vault)
        {
            return Answer(true, "Vault items.", FolderOf(user, vault, user.Items.Values.Where(i => i.Vault == vault)));
        }

        /// <summary>
        /// Replaces the fields of each listed item; nothing changes when one of them is unknown.
        /// </summary>
        public IResult UpdateBulkItems(User user, List<BulkItem> items)
        {
            var unknown = items.FirstOrDefault(i => i.Item == null || !user.Items.ContainsKey(i.Item));
            if (unknown != null)
            {
                return Answer(false, $"The item {unknown.Item} was not found.");
            }

            foreach (var bulkItem in items)
            {
                user.Items[bulkItem.Item].Fields = bulkItem.Fields ?? new List<FieldValue>();
            }

            return Answer(true, "The items have been updated.");
        }

        private static IResult Answer(bool status, string message, object data = null)
        {
            return Results.Ok(new { status, message, data });
        }

        private static object UserDataOf(User user, string token)
        {
            return new
            {
                token,
                user_info = new { id = user.Id, email = user.Email },
                folders = user.Items.Values.GroupBy(i => i.Vault).Select(g => FolderOf(user, g.Key, g)),
                product = new { productName = FreeProductName, identifier = FreeProductIdentifier },
            };
        }

        private static object FolderOf(User user, string vault, IEnumerable<Item> items)
        {
            var list = items.Select(i => ItemOf(user, i)).ToList();
            return new { name = vault, items_count = list.Count, items = list };
        }

        private static object ItemOf(User user, Item item)
        {
            return new { key = item.Key, item_name = item.Vault, vault = item.Vault, created_at = item.CreatedAt, user_id = user.Id, fields = item.Fields };
        }

        private string NewToken(User user)
        {
            var token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(32));
            usersByToken[token] = user;
            return token;
        }

        private void EndSessions(User user)
        {
            foreach (var token in usersByToken.Where(t => t.Value == user).Select(t => t.Key).ToList())
            {
                usersByToken.Remove(token);
            }
        }

        private static string Hash(string password)
        {
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
        }
    }
}
