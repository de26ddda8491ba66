/*
 * Local row for one vault item. Id is the store's own key, while ItemKey links the item to its
 * field rows.
 */
using System;
using SQLite;

namespace WeltaVik.Common.Models
{
    public class ItemTable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string ItemKey { get; set; }
        public string ItemName { get; set; }
        public string Vault { get; set; }
        public DateTime CreatedAt { get; set; }
        public int UserId { get; set; }
    }
}
