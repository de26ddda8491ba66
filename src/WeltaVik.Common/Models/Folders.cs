/*
 * A named folder with its Items; items_count is stored on its own, not computed from items.
 */
using System;
using System.Collections.Generic;

namespace WeltaVik.Common.Models
{
    [Serializable]
    public class Folders
    {
        public string name { get; set; }

        public int items_count { get; set; }

        public List<Items> items { get; set; }
    }
}
