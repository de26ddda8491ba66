/*
 * Holds a string key and a string value, marked serializable.
 */
using System;

namespace WeltaVik.Common.Models
{
    [Serializable]
    public class NewItem
    {
        public string key { get; set; }
        public string value { get; set; }
    }
}
