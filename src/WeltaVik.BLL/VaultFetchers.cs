/*
 * Forwards account operations to the injected IRemoteVaults, one same-named remote call per
 * method, and converts any exception into a ResponseRoot. Each method awaits the remote call
 * inside try and returns its result unchanged. In the catch, a message exactly equal to "HTTP
 * Error: 401" gives Status false with that message; any other message becomes Message, replaced by
 * a method-specific text when its lowercase form contains "cannot be less than zero". The single
 * remote client, set in the constructor, is the only state.
 */
namespace WeltaVik.BLL
{
    using System;
    using System.Threading.Tasks;
    using WeltaVik.Common.Interfaces.IDataFetcher;
    using WeltaVik.Common.Interfaces.IRemoteData;
    using WeltaVik.Common.Models;

    /// <summary>
    /// Vault Fetcher class.
    /// </summary>
    public class VaultFetchers : BaseBLL, IVaultFetchers
    {
        /// <summary>
        /// Remote client used by all six methods; it is assigned only in the constructor.
        /// </summary>
        private IRemoteVaults RemoteVaults { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VaultFetchers"/> class.
        /// </summary>
        /// <param name="remoteVaults">The remoteVaults.</param>
        public VaultFetchers(IRemoteVaults remoteVaults)
        {
            // Stored without a null check; a null client makes each call throw inside its try, and
            // that exception's message is returned as Message.
            this.RemoteVaults = remoteVaults;
        }

        /// <summary>
        /// Authenticates the and get vaults.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        /// Returns response data.
        /// </returns>
        public async Task<ResponseRoot<UserData>> AuthenticateAndGetVaults(string email, string password)
        {
            try
            {
                // The email and password go to the remote layer unchanged; no format or emptiness
                // check happens here.
                return await this.RemoteVaults.AuthenticateAndGetVaults(email, password);
            }
            catch (Exception ex)
            {
                // For this call, a 401 is reported with the raw "HTTP Error: 401" text rather than
                // a credentials message; only the phrase match below yields "Invalid credentials".
                if (ex.Message == "HTTP Error: 401")
                {
                    return new ResponseRoot<UserData>
                    {
                        Status = false,
                        Message = "HTTP Error: 401",
                    };
                }

                // Only Message is set, so Status and the user data keep the defaults of a new
                // ResponseRoot. For example, "Index cannot be less than zero" becomes "Invalid
                // credentials", while any other text is returned verbatim.
                return new ResponseRoot<UserData>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Invalid credentials" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Signs up.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        /// Returns response data.
        /// </returns>
        public async Task<ResponseRoot<object>> SignUp(string email, string password)
        {
            try
            {
                // Same pass-through as the login call; the payload type is object, so a successful
                // response carries no typed data.
                return await this.RemoteVaults.SignUp(email, password);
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
        /// Forgots the password.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns>
        /// Return response data.
        /// </returns>
        public async Task<ResponseRoot<object>> ForgotPassword(string email)
        {
            try
            {
                return await this.RemoteVaults.ForgotPassword(email);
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

                // Only the matched-phrase case mentions the email; every other message, including
                // an empty one, is passed through verbatim.
                return new ResponseRoot<object>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Please put Valid email" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Deletes the account.
        /// </summary>
        /// <param name="masterPassword">The master password.</param>
        /// <param name="token">The token.</param>
        /// <returns>
        /// Return response data.
        /// </returns>
        public async Task<ResponseRoot<object>> DeleteAccount(string masterPassword, string token)
        {
            try
            {
                // The master password is the first argument and the token the second, the reverse
                // of the token-first order used by ChangePassword, so swapping them at a call site
                // would still compile.
                return await this.RemoteVaults.DeleteAccount(masterPassword, token);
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
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Something went wrong, try again later" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Logouts the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// Returns response data.
        /// </returns>
        public async Task<ResponseRoot<object>> Logout(string token)
        {
            try
            {
                // Only the token is forwarded; a 401 produces the same Status false response as in
                // every other method.
                return await this.RemoteVaults.Logout(token);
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
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Something went wrong, try again later" : ex.Message,
                };
            }
        }

        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="currentPassword">The current password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <param name="confirmPassword">The confirm password.</param>
        /// <returns>
        /// Return response data.
        /// </returns>
        public async Task<ResponseRoot<UserData>> ChangePassword(string token, string currentPassword, string newPassword, string confirmPassword)
        {
            try
            {
                // All three password strings are forwarded as given; this class does not compare
                // newPassword with confirmPassword before the call.
                return await this.RemoteVaults.ChangePassword(token, currentPassword, newPassword, confirmPassword);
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

                // A failure here returns a ResponseRoot of UserData with no user data filled in,
                // and the matched phrase becomes "Something went wrong, try again later".
                return new ResponseRoot<UserData>
                {
                    Message = ex.Message.ToLower().Contains("cannot be less than zero") ? "Something went wrong, try again later" : ex.Message,
                };
            }
        }
    }
}
