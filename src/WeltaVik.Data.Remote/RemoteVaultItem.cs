/*
 * Wraps the vault item endpoints and the user-data and products reads, each as one Flurl request
 * under BaseUrl with a bearer token and the same Accept and X-Platform headers. Add and edit wrap
 * their lists in an items object, while the bulk update sends its list as the raw body. Every
 * method handles errors the same way: a FlurlHttpException becomes a plain Exception whose message
 * holds only the status code, and any other exception is printed and yields null, so callers must
 * handle both a throw and a null.
 */
using WeltaVik.Common.Interfaces.IRemoteData;
using WeltaVik.Common.Models;
using Flurl.Http;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaVik.Data.Remote
{
	public class RemoteVaultItem : RemoteBase, IRemoteVaultItem
	{
		private string VaultItemsUrl
		{
			get
			{
				// Adding items and reading a vault use /vaults/{vault}/items, while edit and
				// delete use /vaults/items/{itemKey}, which has no vault segment.
				return $"{BaseUrl}/vaults";
			}
		}

		private string UpdateBulkItemsUrl
		{
			get
			{
				return $"{BaseUrl}/vaults/bulk/items";
			}
		}

		public async Task<ResponseRoot<Items>> AddItem(string token, string vault, List<NewItem> itemLists)
		{
			try
			{
				var request = $"{VaultItemsUrl}/{vault}/items"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				// The anonymous object serializes as {"items": [...]}, so the list is never sent
				// bare, and ReceiveJson turns the success body into ResponseRoot<Items>.
				return await request.PostJsonAsync(new
				{
					items = itemLists
				}).ReceiveJson<ResponseRoot<Items>>();
			}
			catch (FlurlHttpException ex)
			{
				// An exception thrown from this catch clause is not handled by the sibling catch
				// below, so it reaches the caller; for example, a 404 surfaces as "HTTP Error:
				// 404".
				if (ex.StatusCode == 401)
				{
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			// Reached only after the generic catch has printed an exception that is not a
			// FlurlHttpException.
			return null;
		}

		public async Task<ResponseRoot<Items>> EditItem(string token, string itemKey, List<NewItem> updatedItem)
		{
			try
			{
				var request = $"{VaultItemsUrl}/items/{itemKey}"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				// PUT to the item's own URL, with the same items wrapper that AddItem uses, even
				// though one item key is addressed.
				return await request.PutJsonAsync(new
				{
					items = updatedItem
				}).ReceiveJson<ResponseRoot<Items>>();
			}
			catch (FlurlHttpException ex)
			{
				if (ex.StatusCode == 401)
				{
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			return null;
		}

		public async Task<ResponseRoot<object>> DeleteItem(string token, string itemKey)
		{
			try
			{
				var request = $"{VaultItemsUrl}/items/{itemKey}"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				return await request.DeleteAsync().ReceiveJson<ResponseRoot<object>>();
			}
			catch (FlurlHttpException ex)
			{
				if (ex.StatusCode == 401)
				{
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			return null;
		}

		public async Task<ResponseRoot<object>> UpdateBulkItems(string token, List<BulkItems> encryptedItems)
		{
			try
			{
				var request = $"{UpdateBulkItemsUrl}"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				// Unlike the other writes, the list itself is the JSON body, a top-level array not
				// wrapped in an items property.
				return await request.PutJsonAsync(encryptedItems).ReceiveJson<ResponseRoot<object>>();
			}
			catch (FlurlHttpException ex)
			{
				// Only this method reads and prints the error response body before rethrowing, so
				// the server's message appears on the console while the thrown exception still
				// carries just the status code.
				var responseError = await ex.GetResponseStringAsync();
				Console.WriteLine($"Error response: {responseError}");
				if (ex.StatusCode == 401)
				{
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			return null;
		}

		public async Task<ResponseRoot<VaultData>> GetVaults(string token, string vault)
		{
			try
			{
				var request = $"{VaultItemsUrl}/{vault}/items"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				// GET on the same /vaults/{vault}/items path that AddItem posts to.
				return await request.GetJsonAsync<ResponseRoot<VaultData>>();
			}
			catch (FlurlHttpException ex)
			{
				if (ex.StatusCode == 401)
				{
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			return null;
		}


		public async Task<ResponseRoot<UserData>> GetUserAndVaults(string token)
		{
			try
			{
				var request = $"{BaseUrl}/user-data"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				return await request.GetJsonAsync<ResponseRoot<UserData>>();
			}
			catch (FlurlHttpException ex)
			{
				if (ex.StatusCode == 401)
				{
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			return null;
		}

		public async Task<ResponseRoot<List<ProductPackages>>> GetProductsPackage(string token)
		{
			try
			{
				var request = $"{BaseUrl}/products"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				return await request.GetJsonAsync<ResponseRoot<List<ProductPackages>>>();
			}
			catch (FlurlHttpException ex)
			{
				if (ex.StatusCode == 401)
				{
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			return null;
		}
	}
}
