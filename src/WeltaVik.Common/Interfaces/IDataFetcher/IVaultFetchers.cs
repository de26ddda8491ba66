using WeltaVik.Common.Interfaces.IRemoteData;

namespace WeltaVik.Common.Interfaces.IDataFetcher
{
    /// <summary>
    /// The account calls of IRemoteVaults, with remote errors given back as answers.
    /// </summary>
    public interface IVaultFetchers : IRemoteVaults
    {
    }
}
