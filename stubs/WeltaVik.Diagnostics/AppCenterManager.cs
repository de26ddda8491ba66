// Stand-in for the diagnostics manager that would start the App Center SDK (crash and usage
// reports); no registry here serves that SDK. It starts nothing and sends nothing, so the
// program runs without it.
using WeltaVik.Common.Interfaces.IDiagnostics;
using System.Diagnostics;

namespace WeltaVik.Diagnostics
{
    public class AppCenterManager : IAppCenterManager
    {
        public void Initialize(string appSecret, string userId)
        {
            Debug.WriteLine($"Diagnostics stand-in: no reports are sent for {userId}.");
        }
    }
}
