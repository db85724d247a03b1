/*
 * Two views of a treatment process for one customer. TreatProcItem is a list row whose suggested
 * count and tag totals are computed on each read from its TreatPrescItemList. TreatProcDto is the
 * full record, holding prescriptions, estimates, treatments and the resource, and it returns the
 * treatments that belong to one prescription.
 */
using System;
using System.Collections.Generic;

namespace Dto.Treat {
    [Serializable()]
    public class TreatProcItem : TrackableDto
    {
        public String Title { get; set; }
        public String CustId { get; set; }
        public String CustName { get; set; }
        public Int32 CustNo { get; set; }
        public String ResourceId { get; set; }
        public String ResourceName { get; set; }
        public String ResourceTitle { get; set; }
        public String SecResourceStr { get; set; }
        public String SecResourceId { get; set; }
        public Boolean IsArchived { get; set; }

        /// <summary>
        /// Sums SuggestCount over every prescription, so prescriptions of 10 and 6 give 16. A null
        /// list is first replaced with an empty one, which sets the property and returns 0.
        /// </summary>
        public Int32 SuggestCount {
            get {
                if(this.TreatPrescItemList == null){
                    this.TreatPrescItemList = 
                        new List<TreatPrescItem>();
                }
                Int32 scount = 0;
                foreach (var p in this.TreatPrescItemList)
                {
                    scount += p.SuggestCount;
                }
                return scount;
            }
        }
        public Int32 ArrangedCount { get; set; }
        public Int32 PrescCount { get; set; }
        public Int32 FinishCount { get; set; }
        public DateTime? LastApptStartTime { get; set; }
        
        public IList<TreatPrescItem> TreatPrescItemList { get; set; }

        /// <summary>
        /// Linear search by ordinal name match over the list passed in; TagInfos uses it to find a
        /// tag it has already merged.
        /// </summary>
        public TagInfo getTagInfoByName(String name, IList<TagInfo> TagInfos){
            if(TagInfos == null){
                return null;
            }
            foreach(var tagInfo in TagInfos)
            {
                if(tagInfo.TagName.Equals(name)){
                    return tagInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list on each read. Tags with the same name are merged across prescriptions
        /// by summing their counts into fresh TagInfo objects, so the prescriptions' own tags stay
        /// unchanged. Tag X with 10 total and 4 finished in one prescription and 5 and 5 in another
        /// yields a single X with 15 and 9. Merged tags keep first-seen order.
        /// </summary>
        public IList<TagInfo> TagInfos {
            get {
                IList<TagInfo> retTagInfos = new List<TagInfo>();
                foreach(var prescItem in TreatPrescItemList)
                {
                    foreach(var tagInfo in prescItem.TagInfos){
                        TagInfo t = 
                            this.getTagInfoByName(tagInfo.TagName, retTagInfos);
                        if(t!=null){
                            t.FinishedCount += tagInfo.FinishedCount;
                            t.TotalCount += tagInfo.TotalCount;
                        }else{
                            retTagInfos.Add(new TagInfo {
                                TagName = tagInfo.TagName,
                                TotalCount = tagInfo.TotalCount,
                                FinishedCount = tagInfo.FinishedCount
                            });
                        }
                    }
                }
                return retTagInfos;
            }
        }
    }

    [Serializable()]
    public class TreatProcDto : TrackableDto
    {
        public String Title { get; set; }
        public String CustId { get; set; }
        public String ResourceId { get; set; }
        public Boolean IsArchived { get; set; }
        public List<TreatPrescDto> Prescs { get; set; }
        public List<TreatEstiDto> Estis { get; set; }
        public List<TreatmentDto> Treatments { get; set; }
        public ResourceInfoDto Resource { get; set; }

        /// <summary>
        /// Returns a new list, which is empty when prescId is null or empty or when Treatments is
        /// null. Treatments with a null PrescId never match.
        /// </summary>
        public List<TreatmentDto> TreatmentsByPresc(String prescId)
        {
            List<TreatmentDto> ts = new List<TreatmentDto>();
            if (String.IsNullOrEmpty(prescId))
            {
                return ts;
            }
            if (this.Treatments != null)
            {
                foreach (var t in this.Treatments)
                {
                    if (prescId.Equals(t.PrescId))
                    {
                        ts.Add(t);
                    }
                }
            }
            return ts;
        }

        public String CreatedAtStr {
            get {
                if (this.CreatedAt.HasValue)
                {
                    // Formats with a 24-hour clock; an absent CreatedAt gives "".
                    return (this.CreatedAt.Value).ToString("yyyy-MM-dd HH:mm:ss");
                }
                return "";
            }
        }
    }
}
