/*
 * A product package read from the service's JSON. Its IsSelected flag is not read from JSON, and
 * it raises a change notice so a bound view can show which package is chosen.
 */
using WeltaVik.Common.Observables;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WeltaVik.Common.Models
{
    public class ProductPackages : BaseObservable
    {
        private bool isSelected;

        [JsonProperty("plan_id")]
        public long plan_id { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("price")]
        public string price { get; set; }

        [JsonProperty("features")]
        public List<ProductFeatures> Features { get; set; }

        [JsonIgnore]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                // Notifies on every set, even when the value does not change.
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
