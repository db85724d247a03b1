using System;

namespace RemoteDto
{
    [Serializable]
    public class TrackableDto : IdentifiableDto
    {
        // Summary:
        //     The date of the creation.
        public DateTime CreatedAt { get; set; }
        // Summary:
        //     The creator.
        public string CreatedBy { get; set; }
        // Summary:
        //     The last update date.
        public DateTime? UpdatedAt { get; set; }
        // Summary:
        //     The updater.
        public string UpdatedBy { get; set; }
        
        /// <summary>
        /// Falls back to CreatedAt when the record was never updated, so it always has a value.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public DateTime LastUpdate
        {
            get{
                if(UpdatedAt!=null)
                {
                    return UpdatedAt.Value;
                }
                return this.CreatedAt;
            }
        }
    }
}
