/*
 * Holds one clinical record tied to an appointment and a customer, with free-text sections for
 * each part of the case and the attached file ids kept in one string.
 */
using System;

namespace Dto {
    [Serializable]
    public class MedicalRecordDto : TrackableDto {
        public string ApptId { get; set; }

        public string CustId { get; set; }

        public string Presentation { get; set; }

        public string MedicalHistory { get; set; }

        public string CurrentMedications { get; set; }

        public string PhysicalExam { get; set; }

        public string ConfirmatoryTests { get; set; }

        public string HospitalCourse { get; set; }

        public string SubsequentCourse { get; set; }

        public string Commentary { get; set; }
        public string FileIds { get; set; }

    }
}
