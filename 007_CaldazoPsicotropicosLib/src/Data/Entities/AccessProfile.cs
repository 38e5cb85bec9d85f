/*
 * Maps ACCESS_PROFILE rows through data-annotation attributes, with ID as the key and columns for
 * the description and the prefix word.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Caldazo.Psicotropicos.Lib.Data.Entities
{
    [Table("ACCESS_PROFILE")]
    public class AccessProfile
    {
        [Key, Column("ID")]
        public long Id { get; set; }
        [Column("DESCRIPTION")]
        public string Description { get; set; }
        [Column("PREFIX_WORD")]
        public string PrefixWord { get; set; }
    }
}
