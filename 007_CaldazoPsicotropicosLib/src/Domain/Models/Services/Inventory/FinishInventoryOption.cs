/*
 * Pairs a numeric option value with the text shown for it.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory
{
    public class FinishInventoryOption
    {
        public int Option { get; set; }
        public string Text { get; set; }
    }
}
