/*
 * Holds a description together with a list of ConflictInfo entries under it.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    public class ConflictGroup
    {
        private string description;
        /// <summary>
        /// Created on construction and exposed without a setter, so the list is never null and is
        /// filled in place.
        /// </summary>
        private System.Collections.Generic.List<ConflictInfo> conflicts = new System.Collections.Generic.List<ConflictInfo>();

        public System.Collections.Generic.List<ConflictInfo> Conflicts
        {
            get
            {
                return this.conflicts;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
    }
}
