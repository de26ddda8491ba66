/*
 * Declares the service calls for vault items, user data and product packages. Each answer is
 * wrapped in a ResponseRoot, whose status and message carry the outcome. Every call takes the
 * session token as its first argument.
 */
using WeltaVik.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaVik.Common.Interfaces.IRemoteData
{
    public interface IRemoteVaultItem
    {
        Task<ResponseRoot<Items>> AddItem(string token, string vault, List<NewItem> itemLists);
        Task<ResponseRoot<Items>> EditItem(string token, string itemKey, List<NewItem> updatedItem);
        /// <summary>
        /// Sends many items in one call, and the answer carries no typed data.
        /// </summary>
        Task<ResponseRoot<object>> UpdateBulkItems(string token, List<BulkItems> encryptedItems);
        Task<ResponseRoot<object>> DeleteItem(string token, string itemKey);
        Task<ResponseRoot<VaultData>> GetVaults(string token, string vault);
        Task<ResponseRoot<UserData>> GetUserAndVaults(string token);
        Task<ResponseRoot<List<ProductPackages>>> GetProductsPackage(string token);
    }
}
