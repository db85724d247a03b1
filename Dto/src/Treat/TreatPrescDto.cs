/*
 * A treatment prescription whose computed properties build display text: a frequency string, a
 * title chosen by prescription type and dated by creation, and a short HTML summary combining
 * them.
 */
using System;
using Common.Form;
using Common.Util;

namespace Dto.Treat
{
    [Serializable()]
    public class TreatPrescDto : TrackableDto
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
        public String ResourceId { get; set; }

        public String FreqStr
        {
            get {
				// For Freq 3 and TreatInt 1 this gives "3次/1", followed by whatever
				// EnumUtil.GetEnumDesc returns for TreatIntUnit.
				return this.Freq + "次/" + this.TreatInt + EnumUtil.GetEnumDesc(this.TreatIntUnit);
			}
        }
        public String Title
        {
            get
            {
                String title = "常规处方";
                // Starts from the routine-prescription title and replaces it for RESTORE_TREAT or
                // SPORT_TREAT. Any other type keeps the default.
                if (PrescType.Equals(PrescType.RESTORE_TREAT))
                {
                    title = "康复治疗处方";
                }
                if (PrescType.Equals(PrescType.SPORT_TREAT))
                {
                    title = "运动治疗处方";
                }
                // With no CreatedAt the date part is empty, so the title ends in "()".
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

        public String DescHtml {
            get {
                return Title + ": <br />"
					+ "建议次数：" + this.SuggestCount
					+ "频率：" + this.FreqStr;
            }
        }
    }
}
