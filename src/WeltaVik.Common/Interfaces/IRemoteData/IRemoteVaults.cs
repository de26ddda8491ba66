/*
 * Declares the account calls: login, sign-up, password reset and change, account deletion and
 * logout, each answered in a ResponseRoot. Login and ChangePassword return UserData, and only the
 * last three calls need the session token.
 */
using WeltaVik.Common.Models;
using System.Threading.Tasks;

namespace WeltaVik.Common.Interfaces.IRemoteData
{
    public interface IRemoteVaults
    {
        Task<ResponseRoot<UserData>> AuthenticateAndGetVaults(string email, string password);
        Task<ResponseRoot<object>> SignUp(string email, string password);
        Task<ResponseRoot<object>> ForgotPassword(string email);
        Task<ResponseRoot<object>> DeleteAccount(string masterPassword, string token);
        Task<ResponseRoot<object>> Logout(string token);
        Task<ResponseRoot<UserData>> ChangePassword(string token, string currentPassword, string newPassword, string confirmPassword);
    }
}
