/*
 * Shapes a bulk payload: a Bulk holds BulkItems, each naming a folder, vault and item and carrying
 * its Fields, with JSON names pinned to the lowercase property names.
 */
using WeltaVik.Common.Observables;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WeltaVik.Common.Models
{
    public class Bulk : BaseObservable
    {
        public List<BulkItems> Items { get; set; }
    }

    [Serializable]
    public class BulkItems : BaseObservable
    {
        [JsonProperty("folder")]
        public string folder { get; set; }

        [JsonProperty("vault")]
        public string vault { get; set; }

        [JsonProperty("item")]
        public string item { get; set; }

        [JsonProperty("fields")]
        public List<Fields> fields { get; set; }
    }
}
