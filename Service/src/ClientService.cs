/*
 * Manages client records: it numbers and saves new clients with their dynamic properties, loads
 * one client with its dynamic properties and billable item ids, updates, searches, and deletes a
 * client together with its appointments, sale records, invoices, payments and dynamic entries.
 * Search builds SQL on top of baseQry, with name, file number and phone conditions joined by OR
 * plus an active-status filter. RowToObj then maps result columns by their position in baseQry's
 * select list. The dao and the three collaborating services are properties that must be set before
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Util;
using Dao;
using DDay.iCal;
using Dto;
using Dao.Generic;
using System.Data;
using AppResource;


namespace Service
{
    public class ClientService : IClientService 
    {
        private readonly object _lock = new object();
    
        public IClientDao clientDao { get; set; }
        public IAppSettingDao settingDao { get; set; }
        public IDyPropertyService dyPropertyService { get; set; }
        public ISaleRecordService saleRecordService { get; set; }


        /* 
         * Return null, if is no client with the patientNo, 
         * return the id if there is already the client.
         * */
        public string IsPatientNoTaken(int patientNo)
        {
            Client client = clientDao.GetByPatientNo(patientNo);
            return client == null ? null : client.Id;
        }

        public IList<ClientDto> GetAllPatients()
        {
            IList<ClientDto> list = new List<ClientDto>();
            // All clients are fetched, sorted in memory by PatientNo, then each is copied into a
            // ClientDto.
            var clientsList = clientDao.List().OrderBy(x=>x.PatientNo);
            foreach (var client in clientsList) list.Add(client.TranslateTo<ClientDto>());
            return list;
        }

        /// <summary>
        /// Delegates to the dao's count, whereas getClientCount counts with its own SQL query.
        /// </summary>
        public int GetRecordsCount()
        {
            return clientDao.getCount();
        }
        
        [UnitOfWork]
        public string AddNewPaitent(ClientDto client, string op)
        {
            // A PatientNo of 0 asks for the next number: if the highest existing number is 57, the
            // client gets 58. A non-zero number is kept as given; callers can check it first with
            // IsPatientNoTaken.
            if(client.PatientNo == 0) client.PatientNo = clientDao.getLastNo() + 1;

            var thinClient = new Client();

            client.FirstName = client.FirstName.ToUpperFirstLetter();
            client.LastName = client.LastName.ToUpperFirstLetter();
            
            // Audit fields and normalized names are set on the DTO before PopulateWith, because
            // that copy is how they reach the entity that gets saved.
            client.CreatedAt = DateTime.Now;
            client.CreatedBy = op;
            thinClient.PopulateWith(client);
            clientDao.Save(thinClient);
            // Dynamic property entries are stored against the DTO's Id after the client row is
            // saved.
            dyPropertyService.UpdateEntriesForInstance(client.DyPropertys, client.Id);
            return client.Id;
        }

        public ClientDto FindPatientById(string id)
        {
            var client = clientDao.Get(id);
            if (client == null) return null;
            var ret = client.TranslateTo<ClientDto>();
            // "CLIENT" selects the client kind of dynamic property entries for this instance id.
            ret.DyPropertys = dyPropertyService.GetEntriesByInstanceId("CLIENT",ret.Id);
            ret.BillableItemIds = saleRecordService.getBillableItemIds(ret.Id);
            return ret; 
        }

        public IList<ClientItem> Search(string name, string fileNo, string tel, ClientStatus status)
        {
            // A name of only spaces counts as no name, so it adds no condition.
            if (name != null && name.Trim(' ').Length == 0) name = null;
            string qry = baseQry + "where 1=1 ";
            // Name parts, file number and phone are joined by OR inside one parenthesised group,
            // so a client matching any one qualifies. The status filter is ANDed after the group.
            if (!string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(tel)|| !string.IsNullOrEmpty(fileNo))
            {
                qry += "and ( ";
                if (!string.IsNullOrEmpty(name))
                {
                    // Each non-empty space-separated part gets its own placeholder, name0, name1
                    // and so on. The parameter loop below skips the same empty parts, so the
                    // numbering stays in step. Example: 'li  wei' splits into 'li', '', 'wei' and
                    // yields name0 = '%LI%' and name1 = '%WEI%'.
                    var spt = name.Split(' ');
                    int count = 0;
                    foreach (string spart in spt)
                    {
                        if (string.IsNullOrEmpty(spart)) continue;
                        if(count!=0) qry += "or ";
                        // Matches the part anywhere in the last name followed by the first name,
                        // upper-cased, with nulls treated as empty text.
                        qry += "UPPER(coalesce(c.lastname,'')||coalesce(c.firstname,'')) Like :name" + count + " ";
                        count++;
                    }
                    // An "or" is appended only when another condition follows, which keeps the
                    // group valid SQL.
                    if (!string.IsNullOrEmpty(fileNo)|| !string.IsNullOrEmpty(tel)) qry += "or ";
                }
                if (!string.IsNullOrEmpty(fileNo))
                {
                    qry += "UPPER(c.FileNo) Like :fileNo ";
                    if (!string.IsNullOrEmpty(tel)) qry += "or ";
                }
                // One phone value is tried against the home, work and cell numbers, each with its
                // own parameter carrying the same pattern.
                if (!string.IsNullOrEmpty(tel))                
                        qry += "UPPER(c.HomePhone) like :homePHone or " 
                        + "UPPER(c.WorkPhone) like :workPhone or " 
                        + "UPPER(c.CellPhone) like :cellPhone ";
                qry += ") ";
            }
            // Any other ClientStatus value adds no filter, so active and inactive clients are both
            // returned.
            if (status.Equals(ClientStatus.活跃))
                        qry += "and c.IsActive = 1 ";
            if (status.Equals(ClientStatus.不活跃))
                        qry += "and c.IsActive = 0 ";

            var paras = new Dictionary<string,object>();
            if (!string.IsNullOrEmpty(name))
            {
                var spt = name.Split(' ');
                int count = 0;
                foreach (string spart in spt)
                {
                    if (string.IsNullOrEmpty(spart)) continue;
                    paras.Add("name"+count,"%" + spart.ToUpper() + "%" );
                    count++;
                }
            }
            if (!string.IsNullOrEmpty(fileNo))
            {
                paras.Add("fileNo", "%"+fileNo.ToUpper()+"%");
            }
            if (!string.IsNullOrEmpty(tel))
            {
                paras.Add("homePHone","%" + tel.ToUpper()+"%");
                paras.Add("workPhone", "%" + tel.ToUpper() + "%");
                paras.Add("cellPhone", "%" + tel.ToUpper() + "%");
            }

            // The query time in milliseconds is written to the console on every search.
            var start = DateTime.Now;
            IList<object[]> result = clientDao.QueryList(qry, paras);
            var ended = DateTime.Now;
            Console.WriteLine("Search Clients query: " + (ended-start).TotalMilliseconds);
            return QryToItems(result);
        }

        /// <summary>
        /// Deletes dependent data before the client row: payments, invoice lines, invoices, sale
        /// records, appointments and dynamic entries.
        /// </summary>
        [UnitOfWork]
        public void RemovePatientById(string id)
        {
            var client = clientDao.Get(id);
            // Single quotes in the id are doubled because the id is placed inside SQL string
            // literals below rather than passed as a parameter.
            string safeId = id == null ? null : id.Replace("'", "''");
            // Payments are found by walking from this client's appointments to sale records, then
            // invoice lines, then invoices.
            string q1 = "delete from payment p where p.invoiceid in ( "+
                "select il.invoiceid "+
                "from InvoiceLine il "+
                "where il.refid in ( "+
                "select sr.id "+
                "from salerecord sr "+
                "where sr.orderid in ( "+
                "select a.id "+
                "from appt a "+
                "inner join SALERECORD ss "+
                "on a.id=ss.ORDERID "+
                "where a.clientid = '"+safeId+"' ) ) )";
            // Unlike q1 and q3, this selects invoices by BillTo, so every invoice billed to the
            // client is deleted, not only those reached through appointments.
            string q2 = "delete from Invoice i where i.billto = '" + safeId + "'";
            string q3 =
            "delete from InvoiceLine il where il.refid in ( "+
            "select sr.id "+
            "from salerecord sr "+
            "where sr.orderid in ( "+
                "select a.id "+
                "from appt a "+
                "inner join SALERECORD ss on a.id=ss.ORDERID "+
                "where a.clientid = '" + safeId + "' ) )";
            string q4 =
            "delete from SALERECORD s where s.ORDERID in "+
            "(select a.id from appt a inner join SALERECORD ss on a.id=ss.ORDERID "+
            "where a.clientid='"+safeId+"')";


            string q5 = "delete from APPT a where a.clientid='"+safeId+"'";

            string q6 = "delete from DYENTRY where instanceid = '"+safeId+"'";

            // Nothing is deleted when no client has the id.
            if (client != null)
            {
                // q3 runs before q2 so invoice lines go before the invoices they belong to. q4
                // runs before q5 because q4's subquery finds sale records through the appointments
                // that q5 then removes.
                clientDao.RunQueryWithTrans(q1);
                clientDao.RunQueryWithTrans(q3);
                clientDao.RunQueryWithTrans(q2);
                clientDao.RunQueryWithTrans(q4);
                clientDao.RunQueryWithTrans(q5);
                clientDao.RunQueryWithTrans(q6);

                clientDao.Delete(client);
            }
            
        }

        [UnitOfWork]
        public void UpdatePatient(ClientDto client, string op)
        {
            var thinClient = clientDao.Get(client.Id);
            // An unknown Id stops the update with the resource error message before anything is
            // written.
            if (thinClient == null) throw (new Exception(SchedulerResource.ErrMsg_Appt_FindPatientRec));

            client.UpdatedAt = DateTime.Now;
            client.UpdatedBy = op;
            // Copies the DTO's values onto the loaded entity, including the audit fields set just
            // above.
            thinClient.PopulateWith(client);
            clientDao.Update(thinClient);
            dyPropertyService.UpdateEntriesForInstance(client.DyPropertys, client.Id);
        }

        public void CreateSampleClient()
        {
            // PatientNo stays 0, so the sample client gets the next number, and 'System' is
            // recorded as creator.
            var cli = new ClientDto
            {
                FirstName = "Customer",
                LastName = "Sample",
                Gender = Gender.女,
                HomePhone = "111-111-1111"
            };
            AddNewPaitent(cli,"System");
        }

        public IList<string> getReferList()
        {
            // Grouping returns each distinct ReferredBy value once, in descending order. Null and
            // empty values are dropped in the loop below.
            string qry = "select c.ReferredBy from Client c group by c.ReferredBy order by c.ReferredBy desc";

            IList<string> result = new List<string>();
            var list = clientDao.QuerySingleColumn(qry, null);
            if (list != null)
            {
                foreach (object row in list)
                    if (!string.IsNullOrEmpty(row as string))
                        result.Add(row as string);
            }
            return result;
        }

        public IList<string> getLabelList()
        {
            // Same pattern as getReferList, applied to the Label column.
            string qry = "select c.Label from Client c group by c.Label order by c.Label desc";

            IList<string> result = new List<string>();
            var list = clientDao.QuerySingleColumn(qry, null);
            if (list != null)
            {
                foreach (object row in list)
                    if (!string.IsNullOrEmpty(row as string))
                        result.Add(row as string);
            }
            return result;
        }

        /// <summary>
        /// 'first 100' caps every search at 100 rows. RowToObj's indexes depend on the column order
        /// here.
        /// </summary>
        private string baseQry = 
            "select first 100 "
            +"c.Id,"
            +"c.PatientNo,  "
            +"c.FirstName, "
            +"c.LastName, "
            +"c.Gender, "
            +"c.birthdate, "
            +"c.title,  "
            +"c.adrs, "
            +"c.city, "
            +"c.province,  "
            +"c.country,"
            +"c.postcode,"
            +"c.homephone, "
            +"c.workphone,"
            +"c.cellphone,"
            +"c.email,"
            +"c.other,"
            +"c.notes,"
            +"c.isactive, "
            +"c.FileNo, "
            +"c.Label "
            +"from Client c ";

        private IList<ClientItem> QryToItems(IList<object[]> qry)
        {
            IList<ClientItem> items = new List<ClientItem>();
            foreach (object[] row in qry)
            {
                items.Add(RowToObj(row));
            }
            return items;
        }

        private ClientItem RowToObj(object[] row)
        {
            ClientItem item = new ClientItem();
            item.Id = row[0] as string;
            // Convert.ToInt16 throws OverflowException for a patient number above 32767.
            item.PatientNo = Convert.ToInt16(row[1]);
            item.FirstName = row[2] as string;
            item.LastName = row[3] as string;
            // The value is cast to string and converted by name through EnumUtil, so the column
            // has to hold text.
            item.Gender = EnumUtil.StrToEnum<Gender>((string)row[4]);
            item.BirthDate = row[5] as string;
            item.Title = row[6] as string;
            item.Adrs = row[7] as string;
            item.City = row[8] as string;
            item.Province = row[9] as string;
            item.Country = row[10] as string;
            item.PostCode = row[11] as string;
            item.HomePhone = row[12] as string;
            item.WorkPhone = row[13] as string;
            item.CellPhone = row[14] as string;
            item.Email = row[15] as string;
            item.Other = row[16] as string;
            item.Notes = row[17] as string;
            // IsActive is true only for a value that parses as an integer above 0. row[18] must
            // not be null, because ToString is called on it.
            var isactive = 0;
            var tryRes = int.TryParse(row[18].ToString(), out isactive);
            item.IsActive = isactive > 0;
            item.FileNo = row[19] as string;
            item.Label = row[20] as string;
            return item;
        }





        public int getClientCount()
        {
            string qry = "select count(id) from client";
            var list = clientDao.QuerySingleColumn(qry, null);
            // The count is parsed as Int16, so more than 32767 clients throws OverflowException.
            return Convert.ToInt16(list[0].ToString());
        }
    }
}
