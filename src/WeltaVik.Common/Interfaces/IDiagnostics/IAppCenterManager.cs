/*
 * Starts diagnostics with an app secret and the current user's id.
 */
namespace WeltaVik.Common.Interfaces.IDiagnostics
{
    public interface IAppCenterManager
    {
        void Initialize(string appSecret, string userId);
    }
}
