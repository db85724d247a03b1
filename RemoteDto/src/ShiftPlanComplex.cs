using System;

namespace RemoteDto
{
    /// <summary>
    /// A shift plan with its date range and how many of its shifts are published; its Id mirrors
    /// the plan's Id.
    /// </summary>
    [Serializable]
    public class ShiftPlanComplex : IdentifiableDto
    {
        private ShiftPlanDto _dto;
        public ShiftPlanDto Dto {
            get {
                return this._dto;
            }
            set {
                this._dto = value;
                if(this._dto != null)
                {
                    this.Id = this._dto.Id;
                }
            }
        }
        public DateTime? StartDate {get;set;}
        public DateTime? EndDate {get;set;}
        public int Published {get;set;}
        public int Total {get;set;}
    }
}
