/*
 * Carries the data used to finish an inventory: an image, inventory and confirmation codes, a
 * target URI, the options offered, and the user's entered code and selected option.
 */
using System;
using System.Drawing;

namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory
{
    public class FinishInventoryInfo
    {
        public Image CapthaImage { get; set; }
        public string InventoryCode { get; set; }
        public string ConfirmationCode { get; set; }
        public Uri FinishUri { get; set; }
        public FinishInventoryOption[] Options { get; set; }
        public string UserConfirmationCode { get; set; }
        public int SelectedOption { get; set; }
    }
}
