/*
 * An item with its fields, as service answers carry it and as GetDecryptedAllItems rebuilds it
 * from local rows.
 */
using System;
using System.Collections.Generic;

namespace WeltaVik.Common.Models
{
    [Serializable]
    public class Items
    {
        public string key { get; set; }
        public string item_name { get; set; }
        public string vault { get; set; }
        public DateTime created_at { get; set; }
        public int user_id { get; set; }
        public List<Fields> fields { get; set; }
    }
}
