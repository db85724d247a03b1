/*
 * The medical record text for one treatment process, linked through TreatProcId: the history of
 * present illness, the checkup and the diagnosis.
 */
using System;

namespace Dto.Treat
{
    [Serializable()]
    public class TreatProcMedicalRecordDto : IdentifiableDto
    {
        public String TreatProcId { get; set; }
        public String HistoryOfPresentIllness { get; set; }
        public String Checkup { get; set; }
        public String Diagnosis { get; set; }


    }
}
