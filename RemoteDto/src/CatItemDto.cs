/*
 * Represents a category node with a code, name and parent link, and produces its display label,
 * replacing the two fixed root names with localized text.
 */
using AppResource;
using Common.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RemoteDto
{
    [Serializable]
    public class CatItemDto : TrackableDto
    {
        #region required
        public String Code { get; set; }
        public String Name { get; set; }
        public String ParentId { get; set; }
        public Boolean IsLocked { get; set; }
        #endregion
        #region non-json
        public IList<CatItemDto> Parents;

        public bool IsRootNode()
        {
            // A node counts as a root only when it has no parent and its name equals one of the
            // two root constants; a parentless node with any other name is not a root.
            if (String.IsNullOrEmpty(ParentId))
            {
                if (ConstantUtil.SERVICE_ROOT_NAME.Equals(Name) || ConstantUtil.REGULAR_ROOT_NAME.Equals(Name))
                {
                    return true;
                }
            }
            return false;
        }
        [JsonIgnore]
        public String Label
        {
            get
            {
                String lab = Name;
                if (IsRootNode())
                {
                    if (ConstantUtil.SERVICE_ROOT_NAME.Equals(Name))
                    {
                        lab = SchedulerResource.Label_ServiceCatRoot;
                    }
                    if (ConstantUtil.REGULAR_ROOT_NAME.Equals(Name))
                    {
                        lab = SchedulerResource.Label_ProdCatRoot;
                    }
                }

                // A code, when present, is bracketed in front: code A1 with name Hair gives "[A1]
                // Hair".
                if (String.IsNullOrEmpty(Code))
                {
                    return lab;
                }
                else
                {
                    return "[" + Code + "] " + lab;
                }
            }
        }
        #endregion
        
    }
}
