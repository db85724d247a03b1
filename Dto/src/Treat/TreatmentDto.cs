/*
 * One treatment session within a process, tied to a prescription by PrescId, which
 * TreatProcDto.TreatmentsByPresc filters on, with its appointment start and status flags.
 */
using System;

namespace Dto.Treat
{
    [Serializable()]
    public class TreatmentDto : IdentifiableDto
    {

        public String PrescId { get; set; }
        public String ProcId { get; set; }
        public String Title { get; set; }
        public String ApptId { get; set; }
        public DateTime ApptStart { get; set; }
        public String ResourceInfo { get; set; }
        public String Summary { get; set; }
        public String Notes { get; set; }
        public Boolean IsCancelled { get; set; }
        public Boolean IsFinished { get; set; }
    }
}
