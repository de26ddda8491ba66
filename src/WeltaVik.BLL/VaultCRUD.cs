/*
 * Passes each vault item, vault, user and product request straight to the injected
 * IRemoteVaultItem and turns any exception it raises into a ResponseRoot instead of letting it
 * reach the caller. Every method has the same shape: it awaits the remote call inside try and
 * returns that result untouched. On failure, a message exactly equal to "HTTP Error: 401" yields a
 * response with Status false and that message; any other message is returned as Message, swapped
 * for a fixed friendly text when it contains "cannot be less than zero". The only state is the
 * remote client set once in the constructor.
 */
namespace WeltaVik.BLL
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using WeltaVik.Common.Interfaces.IDataFetcher;
    using WeltaVik.Common.Interfaces.IRemoteData;
    using WeltaVik.Common.Models;

    /// <summary>
    /// Vault CRUD class.
    /// </summary>
    public class VaultCRUD : BaseBLL, IVaultCRUD
    {
        /// <summary>
        /// Remote client that performs every request; it is assigned only in the constructor and
        /// read by all seven methods, so each instance uses one client throughout.
        /// </summary>
        private IRemoteVaultItem RemoteVaultItem { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VaultCRUD"/> class.
        /// </summary>
        /// <param name="remoteVaultItem">The remoteVaultItem.</param>
        public VaultCRUD(IRemoteVaultItem remoteVaultItem)
        {
            // No null check is made here; with a null client, each method throws
            // NullReferenceException inside its try, and the catch returns that exception's
            // message as the response Message.
            this.RemoteVaultItem = remoteVaultItem;
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="vault">The vault.</param>
        /// <param name="itemLists">The item lists.</param>
        /// <returns>
        /// Return response data.
        /// </returns>
        public async Task<ResponseRoot<Items>> AddItem(string token, string vault, List<NewItem> itemLists)
        {
            // The await sits inside the try so that a fault from the returned task, and not only
            // one thrown while starting the call, reaches the catch below; returning the task
            // without awaiting it would let such failures escape to the caller.
            try
            {
                // Whatever ResponseRoot the remote call produces is returned unchanged; token,
                // vault and itemLists are not checked here, so null or empty values reach the
                // remote layer as given.
                return await this.RemoteVaultItem.AddItem(token, vault, itemLists);
            }
            catch (Exception ex)
            {
                // The comparison is exact and case-sensitive, so "HTTP Error: 401" matches, while
                // "http error: 401", or the same text with extra words, falls through to the
                // general branch.
                if (ex.Message == "HTTP Error: 401")
                {
                    // Status is set explicitly to false only on this branch, so callers can tell
                    // an authorization failure apart by this fixed message.
                    return new ResponseRoot<Items>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                // Any other failure sets only Message, so Status and the payload keep whatever a
                // new ResponseRoot starts with. The message is lowercased before the search, so
                // "Length Cannot Be Less Than Zero." becomes "Please put Valid Values", while
                // "HTTP Error: 500" is returned as is.
                return new ResponseRoot<Items>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Please put Valid Values" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Edits the item.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="itemKey">The item key.</param>
        /// <param name="updatedItem">The updated item.</param>
        /// <returns>
        /// Return Response data.
        /// </returns>
        public async Task<ResponseRoot<Items>> EditItem(string token, string itemKey, List<NewItem> updatedItem)
        {
            try
            {
                // Same wrapping as AddItem: itemKey and updatedItem are forwarded as given, and
                // the remote result comes back unchanged.
                return await this.RemoteVaultItem.EditItem(token, itemKey, updatedItem);
            }
            catch (Exception ex)
            {
                if (ex.Message == "HTTP Error: 401")
                {
                    return new ResponseRoot<Items>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                // An empty exception message does not contain the phrase, so it comes back as an
                // empty Message.
                return new ResponseRoot<Items>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Please put Valid Values" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Updates the bulk items.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="encryptedItems">The encrypted items.</param>
        /// <returns>
        /// Return Response data.
        /// </returns>
        public async Task<ResponseRoot<object>> UpdateBulkItems(string token, List<BulkItems> encryptedItems)
        {
            try
            {
                // The whole list goes out in one remote call, so any error is reported once for
                // the call and not per item; nothing here checks that the list is non-empty.
                return await this.RemoteVaultItem.UpdateBulkItems(token, encryptedItems);
            }
            catch (Exception ex)
            {
                if (ex.Message == "HTTP Error: 401")
                {
                    return new ResponseRoot<object>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                return new ResponseRoot<object>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Please put Valid Values" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="itemKey">The item key.</param>
        /// <returns>
        /// Return response data.
        /// </returns>
        public async Task<ResponseRoot<object>> DeleteItem(string token, string itemKey)
        {
            try
            {
                // Nothing in this class checks itemKey before the call; a key the remote side
                // rejects surfaces only through the catch below or the returned response.
                return await this.RemoteVaultItem.DeleteItem(token, itemKey);
            }
            catch (Exception ex)
            {
                if (ex.Message == "HTTP Error: 401")
                {
                    return new ResponseRoot<object>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                return new ResponseRoot<object>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Please put Valid Values" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Gets the vaults from server.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="vault">The vault.</param>
        /// <returns>
        /// Return response data.
        /// </returns>
        public async Task<ResponseRoot<VaultData>> GetVaults(string token, string vault)
        {
            try
            {
                return await this.RemoteVaultItem.GetVaults(token, vault);
            }
            catch (Exception ex)
            {
                if (ex.Message == "HTTP Error: 401")
                {
                    return new ResponseRoot<VaultData>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                // This method and the two after it swap the matched text for "Something went
                // wrong" instead of "Please put Valid Values", so the friendly wording depends on
                // which method failed.
                return new ResponseRoot<VaultData>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Something went wrong" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Get user(s) vault from server.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// Return response data.
        /// </returns>
        public async Task<ResponseRoot<UserData>> GetUserAndVaults(string token)
        {
            try
            {
                // Only the token is sent; a 401 here is reported in the same Status false shape as
                // in the write methods.
                return await this.RemoteVaultItem.GetUserAndVaults(token);
            }
            catch (Exception ex)
            {
                if (ex.Message == "HTTP Error: 401")
                {
                    return new ResponseRoot<UserData>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                return new ResponseRoot<UserData>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Something went wrong" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Gets the products package.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// Return products data indetail.
        /// </returns>
        public async Task<ResponseRoot<List<ProductPackages>>> GetProductsPackage(string token)
        {
            try
            {
                return await this.RemoteVaultItem.GetProductsPackage(token);
            }
            catch (Exception ex)
            {
                if (ex.Message == "HTTP Error: 401")
                {
                    return new ResponseRoot<List<ProductPackages>>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                // The list payload is not filled in on either failure branch, so callers should
                // read Status and Message before using it.
                return new ResponseRoot<List<ProductPackages>>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Something went wrong" : ex.Message,
                };
            }
        }
    }
}
