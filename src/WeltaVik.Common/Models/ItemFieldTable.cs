/*
 * SQLite row holding one field of an item as flat strings, tied to its item by ItemKey; SQLite
 * assigns Id on insert.
 */
using System.Security.Cryptography;
using SQLite;

namespace WeltaVik.Common.Models
{
    public class ItemFieldTable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string ItemKey { get; set; }
        public string FieldKey { get; set; }
        public string FieldValue { get; set; }
        public string FieldType { get; set; }
    }
}
