/*
 * One key and value entry of an item, tagged with a type string.
 */
using System;

namespace WeltaVik.Common.Models
{
    [Serializable]
    public class Fields
    {
        public string key { get; set; }
        public string value { get; set; }
        public string type { get; set; }
    }
}
