/*
 * A prescription as listed within a treatment process, with progress counts, the assigned
 * resource, per-tag counts and text built for display. Desc joins the doctor, the suggested count
 * and frequency, one line per tag, and then the conclusion, treatment and remark. Title names the
 * prescription type and the creation date. TreatProcItem merges the TagInfos of its prescriptions
 * by name.
 */
using System;
using System.Collections.Generic;
using Common.Form;
using Common.Util;

namespace Dto.Treat
{
    [Serializable()]
    public class TreatPrescItem : TrackableDto
    {
        public String ProcId { get; set; }
        public PrescType PrescType { get; set; }
        public String Conclusion { get; set; }
        public String Treatment { get; set; }
        public Int32 SuggestCount { get; set; }
        public Int32 Freq { get; set; }
        public Int32 TreatInt { get; set; }
        public DateUnit TreatIntUnit { get; set; }
        public String Remark { get; set; }
        public Boolean IsCancelled { get; set; }
        public Int32 TreatmentCountOfFinished { get; set; }
        public Int32 TreatmentCount { get; set; }
        public DateTime? LastTreatmentDate { get; set; }
        public String ResourceId { get; set; }
        public ResourceInfoDto Resource { get; set; }

        public String FreqStr
        {
            get
            {
                return Freq.ToString() + "次/" + TreatInt.ToString() + EnumUtil.GetEnumDesc(TreatIntUnit);
            }
        }

        public String Desc
        {
            get
            {
                String desc = "主治医生：";
                // Without a Resource the doctor line reads as not assigned, and NameAndNo is never
                // read.
                if (Resource != null)
                {
                    desc += Resource.NameAndNo;
                }
                else
                {
                    desc += "未指定";
                }
                // For SuggestCount 10, Freq 2 and TreatInt 1 this adds "建议10次，2次/1" plus the unit
                // description and "。", followed by a line break.
                desc += "\r\n建议" + SuggestCount + "次，" + Freq + "次/" + TreatInt + EnumUtil.GetEnumDesc(TreatIntUnit) + "。\r\n";
                if (TagInfos != null)
                {
                    foreach (var tagInfo in TagInfos)
                    {
                        // Tags with a null or empty name are shown under the routine label. A
                        // nameless tag with TotalCount 10 and FinishedCount 4 becomes
                        // "常规:共10次，已完成4次".
                        String tagName = "常规";
                        if (!String.IsNullOrEmpty(tagInfo.TagName))
                        {
                            tagName = tagInfo.TagName;
                        }
                        desc += tagName + ":共" + tagInfo.TotalCount + "次，已完成" + tagInfo.FinishedCount + "次\r\n";
                    }
                }
                desc = desc + "结论：" + Conclusion + "，\r\n治疗：" + Treatment + "，\r\n备注：" + Remark;
                return desc;
            }
        }

        public String Title
        {
            get
            {
                // Same type-to-title rule as TreatPrescDto.Title; any other type keeps the routine
                // title.
                String title = "常规处方";
                if (PrescType.Equals(PrescType.RESTORE_TREAT))
                {
                    title = "康复治疗处方";
                }
                if (PrescType.Equals(PrescType.SPORT_TREAT))
                {
                    title = "运动治疗处方";
                }
                return title + "(" + CreatedAtDateStr + ")";
            }
        }

        public String CreatedAtDateStr
        {
            get
            {
                if (CreatedAt.HasValue)
                {
                    return (CreatedAt.Value).ToString("yyyy-MM-dd");
                }
                return "";
            }
        }

        public ReviewItemDto ReviewItem { get; set; }

        public IList<TagInfo> TagInfos { get; set; }

        /// <summary>
        /// Returns the first tag whose name equals name by ordinal comparison, or null when
        /// TagInfos is null or no tag matches.
        /// </summary>
        public TagInfo getTagInfoByName(String name)
        {
            if (TagInfos == null)
            {
                return null;
            }
            foreach (var tagInfo in TagInfos)
            {
                if(tagInfo.TagName.Equals(name)){
                    return tagInfo;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Counts for one tag: how many times in total and how many of them are finished.
    /// </summary>
    public class TagInfo
    {
        public String TagName { get; set; }
        public Int32 TotalCount { get; set; }
        public Int32 FinishedCount { get; set; }
    }
}
