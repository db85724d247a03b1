/*
 * Pairs a WorkShiftDto with a ResourceInfoDto as Employee; setting Dto copies its Id onto this
 * object, and a null Dto leaves the Id unchanged.
 */
namespace RemoteDto
{
    public class WorkShiftComplex : IdentifiableDto
    {
        private WorkShiftDto _dto;
        public WorkShiftDto Dto { 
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
        public ResourceInfoDto Employee{get;set;}
    }
}
