/*
 * Plain data holder with only settable properties and no logic; each string starts as null and
 * each number as zero until a caller sets it.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.Caldazo
{
    /// <summary>
    /// A product found by its MS registration.
    /// </summary>
    public class ProductInfo
    {
        public string Name { get; set; }
        public string ManufactureName { get; set; }
        public string MsRegister { get; set; }
        public string BarCode { get; set; }
        public string Dcb { get; set; }
        public long ProductType { get; set; }
        public int List { get; set; }
    }
}
