using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Util;
using Dto;
using Dto.Treat;

namespace Service
{
    /// <summary>
    /// Treatment courses (procedures) with the prescriptions and estimates they carry, the
    /// treatment of each appointment (its course, prescription and summary) and the medical
    /// record of each appointment.
    /// </summary>
    public class TreatService
    {
        private const string Procs = "TreatProc";
        private const string Treatments = "Treatment";
        private const string Records = "MedicalRecord";

        public IApptService apptService { get; set; }
        public IResourceService resourceService { get; set; }

        /// <summary>
        /// A course, and each prescription in it, shows its creation time in its title: both are
        /// stamped when first saved.
        /// </summary>
        public void MergeProc(TreatProcDto proc, string op)
        {
            var old = DtoStore.Get<TreatProcDto>(Procs, proc.Id);
            proc.CreatedAt = old == null ? DateTime.Now : old.CreatedAt;
            proc.CreatedBy = old == null ? op : old.CreatedBy;
            proc.UpdatedAt = DateTime.Now;
            proc.UpdatedBy = op;
            foreach (var presc in proc.Prescs ?? new List<TreatPrescDto>())
            {
                presc.ProcId = proc.Id;
                presc.CreatedAt = presc.CreatedAt ?? DateTime.Now;
            }
            DtoStore.Save(Procs, proc);
        }

        public TreatProcDto FindProcById(string id)
        {
            return DtoStore.Get<TreatProcDto>(Procs, id);
        }

        public IList<TreatProcDto> FindProcsByCustId(string custId)
        {
            return DtoStore.All<TreatProcDto>(Procs).Where(p => p.CustId == custId).OrderBy(p => p.CreatedAt).ToList();
        }

        /// <summary>
        /// The estimates of every course whose review is in the state asked for.
        /// </summary>
        public IList<TreatEstiDto> FindEstis(Func<ReviewItemDto, bool> state)
        {
            return DtoStore.All<TreatProcDto>(Procs).Where(p => p.Estis != null).SelectMany(p => p.Estis)
                .Where(e => e.Review != null && state(e.Review)).ToList();
        }

        public IList<TreatPrescDto> FindPrescsByProcId(string procId)
        {
            var proc = FindProcById(procId);
            return proc == null || proc.Prescs == null ? new List<TreatPrescDto>() : proc.Prescs;
        }

        /// <summary>
        /// The prescription with its doctor, or null for a null or unknown id.
        /// </summary>
        public TreatPrescItem FindPrescItemById(string prescId)
        {
            if (string.IsNullOrEmpty(prescId)) return null;
            var presc = DtoStore.All<TreatProcDto>(Procs).Where(p => p.Prescs != null).SelectMany(p => p.Prescs)
                .FirstOrDefault(p => p.Id == prescId);
            if (presc == null) return null;
            var item = presc.TranslateTo<TreatPrescItem>();
            item.Resource = string.IsNullOrEmpty(presc.ResourceId) ? null : resourceService.findResourceById(presc.ResourceId);
            return item;
        }

        public TreatmentDto FindTreatmentByApptId(string apptId)
        {
            return DtoStore.All<TreatmentDto>(Treatments).FirstOrDefault(t => t.ApptId == apptId);
        }

        /// <summary>
        /// Sets the course and prescription of an appointment's treatment, as the appointment is
        /// saved; an appointment with neither, and no treatment yet, gets none.
        /// </summary>
        public void SetProcAndPresc(ApptDto appt, string procId, string prescId)
        {
            var treatment = FindTreatmentByApptId(appt.Id);
            if (treatment == null && procId == null && prescId == null) return;
            treatment = treatment ?? new TreatmentDto { ApptId = appt.Id };
            treatment.ProcId = procId;
            treatment.PrescId = prescId;
            treatment.ApptStart = appt.StartTime;
            DtoStore.Save(Treatments, treatment);
        }

        public void UpdateSummaryByApptId(string apptId, string summary)
        {
            CheckAppt(apptId);
            var treatment = FindTreatmentByApptId(apptId) ?? new TreatmentDto { ApptId = apptId };
            treatment.Summary = summary;
            DtoStore.Save(Treatments, treatment);
        }

        public void MergeMedicalRecord(MedicalRecordDto record, string op)
        {
            CheckAppt(record.ApptId);
            var old = DtoStore.Get<MedicalRecordDto>(Records, record.Id);
            record.CreatedAt = old == null ? DateTime.Now : old.CreatedAt;
            record.CreatedBy = old == null ? op : old.CreatedBy;
            record.UpdatedAt = DateTime.Now;
            record.UpdatedBy = op;
            DtoStore.Save(Records, record);
        }

        /// <summary>
        /// The appointment (its Id is the appointment's) joined with its medical record, whose id
        /// is RecordId; a record not yet written leaves its fields empty.
        /// </summary>
        public ApptHistoryItem GetMedicalRecordByApptId(string apptId)
        {
            ApptItem appt = apptService.getApptItemById(apptId);
            if (appt == null)
            {
                throw new Exception("No appointment of id [" + apptId + "]");
            }
            return Join(appt, DtoStore.All<MedicalRecordDto>(Records));
        }

        /// <summary>
        /// The customer's service history: the appointments that have started and were not
        /// cancelled, newest first, each joined with its medical record.
        /// </summary>
        public IList<ApptHistoryItem> FindHistoryItemsByCustId(string custId)
        {
            var records = DtoStore.All<MedicalRecordDto>(Records);
            return apptService.findAppts(null, DateTime.Now, null, custId, null)
                .Where(a => a.Status != ApptStatus.CANCELLED).OrderByDescending(a => a.StartTime)
                .Select(a => Join(a, records)).ToList();
        }

        private static ApptHistoryItem Join(ApptItem appt, IEnumerable<MedicalRecordDto> records)
        {
            var item = appt.TranslateTo<ApptHistoryItem>();
            item.ApptId = appt.Id;
            var record = records.Where(r => r.ApptId == appt.Id).OrderByDescending(r => r.UpdatedAt).FirstOrDefault();
            if (record != null)
            {
                item.PopulateWith(record);
                item.Id = appt.Id;
                item.RecordId = record.Id;
                item.ClientId = appt.ClientId;
            }
            return item;
        }

        private void CheckAppt(string apptId)
        {
            if (string.IsNullOrEmpty(apptId) || !apptService.apptExist(apptId))
            {
                throw new Exception("No appointment of id [" + apptId + "]");
            }
        }
    }
}
