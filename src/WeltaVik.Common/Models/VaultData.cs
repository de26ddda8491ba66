namespace WeltaVik.Common.Models
{
    /// <summary>
    /// The items of one vault, as the service lists them.
    /// </summary>
    public class VaultData : ItemList
    {
    }
}
