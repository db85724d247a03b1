/*
 * A payment method with a name, an optional label, an enabled flag, a receive flag and a
 * background color.
 */
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class PaymentMethodDto:IdentifiableDto 
    {

        public string Name { get; set; }
        public string Label { get; set; }
        public bool IsEnabled { get; set; }

        public bool DoReceive { get; set; }

        public string BkColor { get; set; }

        /// <summary>
        /// Label when it is set, otherwise Name; an empty Label counts as not set.
        /// </summary>
        [JsonIgnore]
        public string Display
        {
            get
            {
                if(!string.IsNullOrEmpty(Label))
                {
                    return Label;
                }
                return Name;
            }
        }

    }
}
