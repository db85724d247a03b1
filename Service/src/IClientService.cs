/*
 * Declares client record operations: a number-taken check, listing and counting, lookup, add,
 * update and removal, a sample client, search by name, file number, telephone and ClientStatus,
 * and the lists of refer and label strings.
 */
using System.Collections.Generic;
using Dao;
using Dao.Generic;
using Dto;
using Common;

namespace Service
{
    public interface IClientService
    {
        string IsPatientNoTaken(int patientNo);

        IList<ClientDto> GetAllPatients();

        int GetRecordsCount();

        void RemovePatientById(string id);

        ClientDto FindPatientById(string id);

        string AddNewPaitent(ClientDto client, string op);

        void UpdatePatient(ClientDto client, string op);

        void CreateSampleClient();

        IList<ClientItem> Search(string name, string fileNo, string tel, ClientStatus status);

        IList<string> getReferList();
        IList<string> getLabelList();
        int getClientCount();

    }
}
