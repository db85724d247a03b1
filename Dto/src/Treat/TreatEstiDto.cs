/*
 * An estimate within a treatment process; its Display text joins the title, a review status line,
 * the creation time and the creator.
 */
using System;
using Common.Form;
using Common.Util;

namespace Dto.Treat
{
    [Serializable()]
    public class TreatEstiDto : TrackableDto
    {
        public String ProcId { get; set; }
        public String Title { get; set; }
        public ReviewItemDto Review { get; set; }
        public String Display
        {
            // With no Review the status is empty. Otherwise it reads "awaiting review" when
            // waiting and "approved" plus ReviewedBy when approved. When neither is set but
            // ReviewerId is non-empty, it reads "not approved" plus ReviewedBy.
            get
            {
                String title = this.Title;
				title += "\r\n状态：";
                String statusMsg = "";
                if (this.Review != null){
                    if(this.Review.IsWaiting){
                        statusMsg += "等待审核";
                    }
                    if(this.Review.IsApproved){
                        statusMsg = statusMsg + "审核通过， 审核人: "
                            + this.Review.ReviewedBy;
                    }
                    if(!this.Review.IsWaiting && !this.Review.IsApproved
                            && !String.IsNullOrEmpty(this.Review.ReviewerId)){
                        statusMsg = statusMsg + "审核未通过， 审核人: "
                            + this.Review.ReviewedBy;
                    }
                }
                // A null CreatedAt or CreatedBy concatenates as empty text.
                return title + statusMsg + "\r\n" + this.CreatedAt + " " + this.CreatedBy;
            }
        }

    }
}
