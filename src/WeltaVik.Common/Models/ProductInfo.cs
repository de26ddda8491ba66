namespace WeltaVik.Common.Models
{
    /// <summary>
    /// The user's product, as the login answer gives it and as the local store keeps it.
    /// </summary>
    public class ProductInfo
    {
        public string productName { get; set; }
        public string identifier { get; set; }
    }
}
