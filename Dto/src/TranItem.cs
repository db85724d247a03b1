/*
 * A customer transaction summary row with vendor details, whose Display returns Info unchanged.
 */
using System;

namespace Dto {
    [Serializable]
    public class TranItem: IdentifiableDto {

        public string CustId { get; set; }

        public string CustName { get; set; }

        public string Info { get; set; }

        public DateTime CreatedAt { get; set; }

        public string VenderId { get; set; }

        public string VenderName { get; set; }

        public string Display {
            get {
                return Info;
            }
        }
        
    }
}
