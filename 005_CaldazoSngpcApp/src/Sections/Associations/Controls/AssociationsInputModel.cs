/*
 * Holds the editable state of one association form: its name, optional id, a working list of
 * chemistry items and a selected item. The second constructor fills the list from the products
 * related to an existing association; callers then add or remove items and read them back as a
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Associations.Items;

namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    public class AssociationsInputModel : IAssociationsInputModel
    {
        private readonly List<AssociationChemistryItem> _list = new List<AssociationChemistryItem>();

        public AssociationsInputModel()
        {
        }

        public AssociationsInputModel(AssociationItem selectedItem)
        {
            if (selectedItem == null)
                throw new ArgumentNullException("selectedItem");

            AssociationName = selectedItem.Model.Name;
            AssociationId = selectedItem.Model.Id;
            // Each related product of the association with this id becomes one chemistry item,
            // kept in the order returned.
            var items = new Association(selectedItem.Model.Id).GetRelAssociationProducts().Select(x => new AssociationChemistryItem(x)).ToArray();
            _list.AddRange(items);
        }

        public string AssociationName { get; set; }

        public long? AssociationId { get; set; }

        public bool ContainsItem(AssociationChemistryItem item)
        {
            return _list.Contains(item);
        }

        public void InsertItem(AssociationChemistryItem item)
        {
            // Adds duplicates too, so callers use ContainsItem first to avoid them.
            _list.Add(item);
        }

        public void RemoveItem(AssociationChemistryItem item)
        {
            // Removes only the first matching entry and ignores items that are absent.
            _list.Remove(item);
        }

        public void Reset()
        {
            _list.Clear();
            SelectedItem = null;
            // AssociationId is kept, so after a reset the form still refers to the same id.
            AssociationName = string.Empty;
        }

        public AssociationChemistryItem SelectedItem { get; set; }

        public AssociationChemistryItem[] Items
        {
            // Builds a new array on each read, so changing it does not alter the internal list.
            get { return _list.ToArray(); }
        }
    }

}
