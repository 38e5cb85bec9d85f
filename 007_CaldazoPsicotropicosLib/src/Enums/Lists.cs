namespace Caldazo.Psicotropicos.Lib.Enums
{
    /// <summary>
    /// PRODUCT.LIST values (see Utils.Constants.LIST_TYPES_CONST); z4 is the antibiotics list.
    /// </summary>
    public enum Lists
    {
        z4 = 585
    }
}
