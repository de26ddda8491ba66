/*
 * Wraps the account endpoints under BaseUrl. Login, sign-up and forgot-password send no token,
 * while delete-account, logout and change-password add the caller's bearer token. Every call is a
 * JSON POST with the same Accept and X-Platform headers and handles errors like the item calls:
 * Flurl failures are rethrown as plain Exceptions carrying only the status code, and other
 * exceptions are printed and yield null.
 */
using WeltaVik.Common.Interfaces.IRemoteData;
using WeltaVik.Common.Models;
using Flurl.Http;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaVik.Data.Remote
{
	public class RemoteVaults : RemoteBase, IRemoteVaults
	{
		private string AuthenticateUrl
		{
			get
			{
				// Each URL is rebuilt from BaseUrl on access, so all of them follow the
				// environment override.
				return $"{BaseUrl}/login";
			}
		}

		private string SignUpUrl
		{
			get
			{
				return $"{BaseUrl}/sign-up";
			}
		}

		private string ForgotPasswordUrl
		{
			get
			{
				return $"{BaseUrl}/forgot-password";
			}
		}

		private string DeleteAccountUrl
		{
			get
			{
				return $"{BaseUrl}/delete-account";
			}
		}

		private string ChangePasswordUrl
		{
			get
			{
				return $"{BaseUrl}/change-password";
			}
		}

		private string LogoutUrl
		{
			get
			{
				return $"{BaseUrl}/logout";
			}
		}

		public async Task<ResponseRoot<UserData>> AuthenticateAndGetVaults(string email, string password)
		{
			try
			{
				// No bearer token here: email and password travel only in the JSON body, and the
				// reply is deserialized into ResponseRoot<UserData>.
				var request = $"{AuthenticateUrl}"
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				return await request.PostJsonAsync(new
				{
					email = email,
					password = password
				}).ReceiveJson<ResponseRoot<UserData>>();
			}
			catch (FlurlHttpException ex)
			{
				if (ex.StatusCode == 401)
				{
					// A 401 and any other status end the same way: an Exception with a message
					// such as "HTTP Error: 401" reaches the caller and bypasses the generic catch
					// below.
					throw new Exception($"HTTP Error: {ex.StatusCode}");
				}
				throw new Exception($"HTTP Error: {ex.StatusCode}");
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Unexpected Error: {ex.Message}");
			}
			// Null here means a non-Flurl exception was caught and printed, since a
			// FlurlHttpException always ends in a throw.
			return null;
		}

		public async Task<ResponseRoot<object>> SignUp(string email, string password)
		{
			try
			{
				var request = $"{SignUpUrl}"
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				// Same body shape as login, but the reply is read untyped as ResponseRoot<object>.
				return await request.PostJsonAsync(new
				{
					email = email,
					password = password
				}).ReceiveJson<ResponseRoot<object>>();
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
		public async Task<ResponseRoot<object>> ForgotPassword(string email)
		{
			try
			{
				var request = $"{ForgotPasswordUrl}"
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				// Only the email is sent, and no token is attached, so the call can be made
				// without being signed in.
				return await request.PostJsonAsync(new
				{
					email = email
				}).ReceiveJson<ResponseRoot<object>>();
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
		public async Task<ResponseRoot<object>> DeleteAccount(string masterPassword, string token)
		{
			try
			{
				// Sends both the bearer token and the master password, the latter as
				// masterPassword in the JSON body.
				var request = $"{DeleteAccountUrl}"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				return await request.PostJsonAsync(new
				{
					masterPassword = masterPassword
				}).ReceiveJson<ResponseRoot<object>>();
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
		public async Task<ResponseRoot<object>> Logout(string token)
		{
			try
			{
				var request = $"{LogoutUrl}"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});
				// An empty anonymous object makes Flurl send {} as the body, so the POST still
				// carries JSON content.
				return await request.PostJsonAsync(new { }).ReceiveJson<ResponseRoot<object>>();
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
		public async Task<ResponseRoot<UserData>> ChangePassword(string token, string currentPassword, string newPassword, string confirmPassword)
		{
			try
			{
				var request = $"{ChangePasswordUrl}"
					.WithOAuthBearerToken(token)
					.WithHeaders(new Dictionary<string, string>
					{
						{"Accept", "application/json"},
						{"X-Platform", "windows"}
					});

				// The three password fields are sent as given in one JSON body, and the reply is
				// deserialized as ResponseRoot<UserData>, the same type login returns.
				return await request.PostJsonAsync(new
				{
					currentPassword = currentPassword,
					newPassword = newPassword,
					confirmPassword = confirmPassword
				}).ReceiveJson<ResponseRoot<UserData>>();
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
