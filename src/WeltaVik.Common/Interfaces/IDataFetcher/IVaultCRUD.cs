using WeltaVik.Common.Interfaces.IRemoteData;

namespace WeltaVik.Common.Interfaces.IDataFetcher
{
    /// <summary>
    /// The item calls of IRemoteVaultItem, with remote errors given back as answers.
    /// </summary>
    public interface IVaultCRUD : IRemoteVaultItem
    {
    }
}
