// Stand-in for the vault web service that RemoteVaults and RemoteVaultItem call; the real service
// cannot be had here. It serves every route those clients use under /v1, keeps everything in
// memory and answers the ResponseRoot JSON (status, message, data) that the client's models read.
// It is also the billing stand-in: every user's product is the free one, and nothing here can make
// a user paid.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace WeltaVik.Stubs.VaultService
{
    public static class VaultServiceApp
    {
        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var store = new VaultStore(LoadProducts());
            var v1 = app.MapGroup("/v1");

            v1.MapPost("/sign-up", (Credentials body) => store.SignUp(body.Email, body.Password));
            v1.MapPost("/login", (Credentials body) => store.Login(body.Email, body.Password));
            v1.MapPost("/forgot-password", (EmailRequest body) => store.ForgotPassword(body.Email));
            v1.MapPost("/logout", (HttpRequest request) =>
                store.Authorized(request, (user, token) => store.Logout(token)));
            v1.MapPost("/delete-account", (HttpRequest request, DeleteAccountRequest body) =>
                store.Authorized(request, (user, token) => store.DeleteAccount(user, body.MasterPassword)));
            v1.MapPost("/change-password", (HttpRequest request, ChangePasswordRequest body) =>
                store.Authorized(request, (user, token) => store.ChangePassword(user, body.CurrentPassword, body.NewPassword, body.ConfirmPassword)));
            v1.MapGet("/user-data", (HttpRequest request) =>
                store.Authorized(request, (user, token) => store.UserData(user, token)));
            v1.MapGet("/products", (HttpRequest request) =>
                store.Authorized(request, (user, token) => store.Products()));
            v1.MapPost("/vaults/{vault}/items", (HttpRequest request, string vault, ItemsRequest body) =>
                store.Authorized(request, (user, token) => store.AddItem(user, vault, body.Items)));
            v1.MapGet("/vaults/{vault}/items", (HttpRequest request, string vault) =>
                store.Authorized(request, (user, token) => store.GetVault(user, vault)));
            v1.MapPut("/vaults/items/{itemKey}", (HttpRequest request, string itemKey, ItemsRequest body) =>
                store.Authorized(request, (user, token) => store.EditItem(user, itemKey, body.Items)));
            v1.MapDelete("/vaults/items/{itemKey}", (HttpRequest request, string itemKey) =>
                store.Authorized(request, (user, token) => store.DeleteItem(user, itemKey)));
            v1.MapPut("/vaults/bulk/items", (HttpRequest request, List<BulkItem> body) =>
                store.Authorized(request, (user, token) => store.UpdateBulkItems(user, body)));

            return app;
        }

        /// <summary>
        /// The packages a user can choose, from the data file beside the service.
        /// </summary>
        private static JsonElement LoadProducts()
        {
            using (var products = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "products.json"))))
            {
                return products.RootElement.Clone();
            }
        }
    }

    internal record Credentials(string Email, string Password);

    internal record EmailRequest(string Email);

    internal record DeleteAccountRequest(string MasterPassword);

    internal record ChangePasswordRequest(string CurrentPassword, string NewPassword, string ConfirmPassword);

    internal record FieldValue(string Key, string Value, string Type);

    internal record ItemsRequest(List<FieldValue> Items);

    internal record BulkItem(string Folder, string Vault, string Item, List<FieldValue> Fields);
}
