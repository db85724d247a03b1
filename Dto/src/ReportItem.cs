/*
 * Describes a report: its name, description, version, the required permission with its label and
 * text, the assembly bytes in DllBody, and a role dictionary.
 */
using System;
using System.Collections.Generic;

namespace Dto {
    [Serializable]
    public class ReportItem: TrackableDto {
        public string Name { get; set; }

        public string Desc { get; set; }

        public string Ver { get; set; }

        public string Permission { get; set; }

        public string PermissionLabel { get; set; }

        public string PermissionDesc { get; set; }
        
        public byte[] DllBody { get; set; }

        public Dictionary<string, string> Roles { get; set; }
    }
}
