/*
 * Pairs a ResourceInfoDto with a VenderCfgDto; setting Dto copies its Id onto this object, while
 * assigning null keeps the previous Id.
 */
namespace RemoteDto
{
    public class ResourceInfoComplex: IdentifiableDto
    {
        private ResourceInfoDto _dto;
        public ResourceInfoDto Dto { 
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
        public VenderCfgDto Vender{get;set;}
    }
}
