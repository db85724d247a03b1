/*
 * Brings a stored database schema up to date through an ordered chain of version steps that the
 * constructor builds. Each DbUpdater maps a FromVersion to a ToVersion and holds the SQL
 * statements that make that change. updateAll reads the DbVersion setting through settingDao and
 * runs the step whose FromVersion matches it. It then stores the step's ToVersion and repeats
 * until no step starts at the stored version. settingDao must be assigned before runUpdate or
 * updateAll is called, since both use it without a null check.
 */
using System.Collections.Generic;
using AppResource;
using Common;
using Common.Util;
using Dao;
using Dto;
namespace Service {
    public class DbService : BaseService, IDbService {
        private IAppSettingDao settingDao_ = null;
        public IAppSettingDao settingDao { get { return settingDao_; } set { settingDao_ = value; } }
        /// <summary>
        /// Steps are kept in the order they are added, and lookups take the first step whose
        /// FromVersion matches. The versions therefore form a single chain: 2.0 → 2.1.0 → 2.1.5 →
        /// 2.1.6 → 2.1.7 → 2.1.8 → 2.2.0. If two steps shared a FromVersion, only the first could
        /// ever run.
        /// </summary>
        private IList<DbUpdater> updates = new List<DbUpdater>();
        public DbService() {
            // Adds unique constraints on the record-number columns and deletes the Last*No setting
            // rows. It creates APPROLE with three seeded roles and points the admin account at the
            // admin role. It also creates SYNCINFO.
            DbUpdater dt_2_1_0 = new DbUpdater("2.0", "2.1.0");
            dt_2_1_0.AddQuery("ALTER TABLE APPT ADD CONSTRAINT UNQ1_APPT UNIQUE (APPTNO)");
            dt_2_1_0.AddQuery("ALTER TABLE CLIENT ADD CONSTRAINT UNQ1_CLIENT UNIQUE (PATIENTNO)");
            dt_2_1_0.AddQuery("ALTER TABLE INVOICE ADD CONSTRAINT UNQ1_INVOICE UNIQUE (INVOICENO)");
            dt_2_1_0.AddQuery("ALTER TABLE RESOURCEINFO ADD CONSTRAINT UNQ1_RESOURCEINFO UNIQUE (RESOURCENO)");
            dt_2_1_0.AddQuery("ALTER TABLE SALERECORD ADD CONSTRAINT UNQ1_SALERECORD UNIQUE (RECORDNO)");
            dt_2_1_0.AddQuery("DELETE FROM APPSETTING WHERE SETTINGKEY = 'LastApptNo'");
            dt_2_1_0.AddQuery("DELETE FROM APPSETTING WHERE SETTINGKEY = 'LastInvoiceNo'");
            dt_2_1_0.AddQuery("DELETE FROM APPSETTING WHERE SETTINGKEY = 'LastPatientNo'");
            dt_2_1_0.AddQuery("DELETE FROM APPSETTING WHERE SETTINGKEY = 'LastResourceNo'");
            dt_2_1_0.AddQuery("DELETE FROM APPSETTING WHERE SETTINGKEY = 'LastSaleRecordNo'");
            dt_2_1_0.AddQuery("CREATE TABLE APPROLE ( ID VARCHAR(255) NOT NULL,CREATEDBY VARCHAR(255),CREATEDAT    TIMESTAMP,UPDATEDBY    VARCHAR(255),UPDATEDAT    TIMESTAMP,NAME         VARCHAR(255),ISACTIVE     SMALLINT,PERMISSIONS  VARCHAR(500),DESCRIPTION  VARCHAR(255))");
            dt_2_1_0.AddQuery("ALTER TABLE APPROLE ADD CONSTRAINT PK_APPROLE PRIMARY KEY (ID)");
            // Role names and descriptions come from resource strings, so they pass through Sql to
            // keep a quote in the text from ending the SQL literal early.
            dt_2_1_0.AddQuery("INSERT INTO APPROLE (ID, CREATEDBY, CREATEDAT, UPDATEDBY, UPDATEDAT, NAME, ISACTIVE, PERMISSIONS, DESCRIPTION) VALUES ('0-FjChs9tk-iiuMqYu7dfw', 'admin', '3-AUG-2014 16:07:30', NULL, NULL, '" + Sql(SchedulerResource.C_Role_Reception) + "', 1, 'ViewCalendar,CreateAppt,ModifyAppt,ViewInvoice,CreateInvoice,DoPayment,ManageCustomers', '" + Sql(SchedulerResource.C_Role_Reception_Desc) + "')");
            dt_2_1_0.AddQuery("INSERT INTO APPROLE (ID, CREATEDBY, CREATEDAT, UPDATEDBY, UPDATEDAT, NAME, ISACTIVE, PERMISSIONS, DESCRIPTION) VALUES ('6YNte_FBYUmE-pirvmPb8A', 'admin', '3-AUG-2014 16:04:41', NULL, NULL, '" + Sql(SchedulerResource.C_Role_Admin) + "', 1, 'ViewCalendar,CreateAppt,ModifyAppt,ViewInvoice,CreateInvoice,DoPayment,ModifyPayment,BillingAndInvoice,ManageBilling,ManageInvoice,ManagePayment,ManageSaleRecord,ManageASR,ManageCustomers,QuickReport,Setting,ManageData', '" + Sql(SchedulerResource.C_Role_Admin_Desc) + "')");
            dt_2_1_0.AddQuery("INSERT INTO APPROLE (ID, CREATEDBY, CREATEDAT, UPDATEDBY, UPDATEDAT, NAME, ISACTIVE, PERMISSIONS, DESCRIPTION) VALUES ('aBIjr7w4i0e1mqxVHcLpGQ', 'admin', '3-AUG-2014 16:05:09', NULL, NULL,  '" + Sql(SchedulerResource.C_Role_Manager) + "', 1, 'ViewCalendar,CreateAppt,ModifyAppt,ViewInvoice,CreateInvoice,DoPayment,ModifyPayment,BillingAndInvoice,ManageBilling,ManageInvoice,ManagePayment,ManageSaleRecord,ManageASR,ManageCustomers,QuickReport', '" + Sql(SchedulerResource.C_Role_Manager_Desc) + "')");
            // The ID written here must match the admin role row inserted above, or the admin
            // account is left pointing at no role. lower() on both sides makes the match
            // case-insensitive, so 'Admin' or 'ADMIN' are updated too.
            dt_2_1_0.AddQuery("UPDATE ACCOUNT SET PERMISSIONS = '6YNte_FBYUmE-pirvmPb8A' WHERE lower(NAME) = lower('admin')");
            // Every other account loses its permissions. Under SQL comparison rules, a row whose
            // NAME is NULL matches neither this update nor the previous one, so it keeps its old
            // value.
            dt_2_1_0.AddQuery("UPDATE ACCOUNT SET PERMISSIONS = '' WHERE lower(NAME) <> lower('admin')");
            dt_2_1_0.AddQuery("CREATE TABLE SYNCINFO ( ID        VARCHAR(255) NOT NULL, CHECKSUM  VARCHAR(255) NOT NULL, TS_UTC    TIMESTAMP NOT NULL)");
            dt_2_1_0.AddQuery("ALTER TABLE SYNCINFO ADD CONSTRAINT PK_SYNCINFO PRIMARY KEY (ID)");
            updates.Add(dt_2_1_0);
            DbUpdater dt_2_1_5 = new DbUpdater("2.1.0", "2.1.5");
            dt_2_1_5.AddQuery("ALTER TABLE appt ALTER remark TYPE varchar(5000)");
            updates.Add(dt_2_1_5);
            DbUpdater dt_2_1_6 = new DbUpdater("2.1.5", "2.1.6");
            dt_2_1_6.AddQuery("ALTER TABLE SYNCINFO ADD OBJTYPE VARCHAR(255)");
            updates.Add(dt_2_1_6);
            DbUpdater dt_2_1_7 = new DbUpdater("2.1.6", "2.1.7");
            dt_2_1_7.AddQuery("ALTER TABLE MYSERVICE ADD TAXS VARCHAR(255)");
            dt_2_1_7.AddQuery("CREATE TABLE INVOICETAXITEM ( ID             VARCHAR(255) NOT NULL, INVOICELINEID  VARCHAR(255), NAME           VARCHAR(255), TAXVALUE       NUMERIC(18,6), AMOUNT         NUMERIC(18,6) )");
            dt_2_1_7.AddQuery("ALTER TABLE INVOICETAXITEM ADD CONSTRAINT PK_INVOICETAXITEM PRIMARY KEY (ID)");
            // ON DELETE CASCADE means deleting an invoice line also deletes its tax items.
            // INVOICELINE must already exist for this constraint to be created.
            dt_2_1_7.AddQuery("ALTER TABLE INVOICETAXITEM ADD CONSTRAINT FK_INVOICETAXITEM_1 FOREIGN KEY (INVOICELINEID) REFERENCES INVOICELINE (ID) ON DELETE CASCADE");
            dt_2_1_7.AddQuery("CREATE TABLE SALERECORDTAXITEM ( ID            VARCHAR(255) NOT NULL, SALERECORDID  VARCHAR(255), NAME          VARCHAR(255), TAXVALUE      NUMERIC(18,6), AMOUNT        NUMERIC(18,6) )");
            dt_2_1_7.AddQuery("ALTER TABLE SALERECORDTAXITEM ADD PRIMARY KEY (ID)");
            // Dropping and recreating TAXITEM discards every row it held before this step.
            dt_2_1_7.AddQuery("DROP TABLE TAXITEM");
            dt_2_1_7.AddQuery("CREATE TABLE TAXITEM ( ID            VARCHAR(255) NOT NULL, NAME      VARCHAR(255), TAXVALUE  DECIMAL(18,6) )");
            dt_2_1_7.AddQuery("ALTER TABLE TAXITEM ADD PRIMARY KEY (ID)");
            // Gives one row per invoice line, with NULL unit or quantity counted as 0 and tax as
            // the sum of the line's tax items, or 0 when it has none. Example: unit 10, qty 3 and
            // tax items 1.5 and 0.6 give subtotal 30 and tax 2.1.
            dt_2_1_7.AddQuery("CREATE OR ALTER VIEW INVOICE_LINE_SUM_VIEW( ID, INVOICEID, TAX, SUBTOTAL) AS select  il.id, il.invoiceid, coalesce(sum(iti.amount),0) as tax, COALESCE(il.unit,0) * COALESCE(il.Qty,0) as SubTotal  from invoiceline il left join invoicetaxitem iti on iti.invoicelineid = il.id  group by id, invoiceid, subtotal ");
            // Reads the view created just above, so the two statements must stay in this order.
            // Lines of 32.1 and 5 give a total of 37.1. An invoice with no lines gets a NULL
            // total, because the left join yields only NULLs and SUM of NULLs is NULL.
            dt_2_1_7.AddQuery("CREATE OR ALTER VIEW INVOICE_TOTAL( ID, INVOICENO, TOTAL) AS select i.id,i.invoiceno, Sum(il.tax + il.subtotal) as Total from Invoice i left join invoice_line_sum_view il on il.invoiceid = i.id group by id, invoiceno ");
            dt_2_1_7.AddQuery("ALTER TABLE CLIENT ADD REFERREDBY VARCHAR(255) CHARACTER SET UTF8 ");
            updates.Add(dt_2_1_7);
            DbUpdater dt_2_1_8 = new DbUpdater("2.1.7", "2.1.8");
            dt_2_1_8.AddQuery("ALTER TABLE MYSERVICE ADD CODE VARCHAR(255) ");
            dt_2_1_8.AddQuery("ALTER TABLE MYSERVICE ADD BARCODE VARCHAR(255) ");
            dt_2_1_8.AddQuery("CREATE TABLE MYPRODUCT ( ID                  VARCHAR(255) NOT NULL, NAME                VARCHAR(255) NOT NULL, CODE                VARCHAR(255), BARCODE             VARCHAR(255), MEASUREQUANTITY     INTEGER, MEASURETYPE         VARCHAR(255), MEASURETYPEDISPLAY  VARCHAR(255), PRICE               DECIMAL(18,6), COST                DECIMAL(18,6), ISACTIVE            SMALLINT, INFO                VARCHAR(2000), TAXS                VARCHAR(255)) ");
            dt_2_1_8.AddQuery("ALTER TABLE MYPRODUCT ADD PRIMARY KEY (ID)"); 
            dt_2_1_8.AddQuery("CREATE TABLE CATITEM ( ID        VARCHAR(255) NOT NULL, NAME      VARCHAR(255) NOT NULL, CODE      VARCHAR(255), PARENTID  VARCHAR(255), ISLOCKED  SMALLINT DEFAULT 0 NOT NULL) ");
            dt_2_1_8.AddQuery("ALTER TABLE CATITEM ADD PRIMARY KEY (ID)");
            dt_2_1_8.AddQuery("CREATE TABLE CATPRODITEM ( ID      VARCHAR(255) NOT NULL, CATID   VARCHAR(255) NOT NULL, PRODID  VARCHAR(255) NOT NULL) ");
            dt_2_1_8.AddQuery("ALTER TABLE CATPRODITEM ADD PRIMARY KEY (ID) ");
            // Both this view and the next join CATPRODITEM on PRODID, so that one table links
            // categories to products and to services alike. An item in two categories appears
            // twice, and an item in none has a NULL CATID.
            dt_2_1_8.AddQuery("CREATE OR ALTER VIEW PRODUCT_CAT_VIEW( ID, NAME, ISACTIVE, CATID) AS select p.Id, p.name, p.isactive, cpi.catid from myproduct p left join catproditem cpi on cpi.prodid = p.id ");
            dt_2_1_8.AddQuery("CREATE OR ALTER VIEW SERVICE_CAT_VIEW( ID, NAME, ISACTIVE, CATID) AS select s.Id, s.name, s.isactive, cpi.catid from myservice s left join catproditem cpi on cpi.prodid = s.id ");
            dt_2_1_8.AddQuery("CREATE TABLE PREPURCHASEDITEM ( ID               VARCHAR(255) NOT NULL, CREATEDBY        VARCHAR(255), CREATEDAT        TIMESTAMP, UPDATEDBY        VARCHAR(255), UPDATEDAT        TIMESTAMP, CLIENTID         VARCHAR(255), NAME             VARCHAR(255), CONVERTEDPOINTS  INTEGER, ITEMVALUE        NUMERIC(18,6), REFID            VARCHAR(255), SOURCEINVOICEID  VARCHAR(255)) ");
            dt_2_1_8.AddQuery("ALTER TABLE PREPURCHASEDITEM ADD PRIMARY KEY (ID) ");
            dt_2_1_8.AddQuery("CREATE TABLE DYFIELD ( ID         VARCHAR(255) NOT NULL, MODELNAME  VARCHAR(255), LABEL      VARCHAR(255), NAME       VARCHAR(255)) ");
            dt_2_1_8.AddQuery("ALTER TABLE DYFIELD ADD PRIMARY KEY (ID) ");
            dt_2_1_8.AddQuery("CREATE TABLE DYENTRY ( ID          VARCHAR(255) NOT NULL, FIELDID     VARCHAR(255), INSTANCEID  VARCHAR(255), FIELDVALUE  VARCHAR(1000)) ");
            dt_2_1_8.AddQuery("ALTER TABLE DYENTRY ADD PRIMARY KEY (ID) ");
            dt_2_1_8.AddQuery("ALTER TABLE CLIENT ADD FILENO VARCHAR(255) ");
            dt_2_1_8.AddQuery("ALTER TABLE CLIENT ADD LABEL VARCHAR(255) ");
            dt_2_1_8.AddQuery("CREATE TABLE PAYMENTMETHOD ( ID         VARCHAR(255) NOT NULL, NAME       VARCHAR(255), LABEL      VARCHAR(255), BKCOLOR    VARCHAR(255), ISENABLED  SMALLINT, DORECEIVE  SMALLINT)");
            dt_2_1_8.AddQuery("ALTER TABLE PAYMENTMETHOD ADD PRIMARY KEY (ID) ");
            // ShortGuid.NewGuid runs while the constructor builds the query text, so each
            // DbService instance carries its own fixed IDs. Each payment method row still gets a
            // distinct ID.
            dt_2_1_8.AddQuery("INSERT INTO PAYMENTMETHOD (ID, NAME, LABEL, BKCOLOR, ISENABLED, DORECEIVE) VALUES ('" + ShortGuid.NewGuid() + "', 'CASH', '" + Sql(SchedulerResource.PayType_Cash) + "', '#FFF7D640', 1, 1)");
            dt_2_1_8.AddQuery("INSERT INTO PAYMENTMETHOD (ID, NAME, LABEL, BKCOLOR, ISENABLED, DORECEIVE) VALUES ('" + ShortGuid.NewGuid() + "', 'CHEQUE', '" + Sql(SchedulerResource.PayType_Cheque) + "', '#FF4287D8', 1, 1)");
            dt_2_1_8.AddQuery("INSERT INTO PAYMENTMETHOD (ID, NAME, LABEL, BKCOLOR, ISENABLED, DORECEIVE) VALUES ('" + ShortGuid.NewGuid() + "', 'CREDIT', '" + Sql(SchedulerResource.PayType_Credit) + "', '#FF5FECD2', 1, 1)");
            dt_2_1_8.AddQuery("INSERT INTO PAYMENTMETHOD (ID, NAME, LABEL, BKCOLOR, ISENABLED, DORECEIVE) VALUES ('" + ShortGuid.NewGuid() + "', 'DEBIT', '" + Sql(SchedulerResource.PayType_Debit) + "', '#FF8EF389', 1, 1)");
            dt_2_1_8.AddQuery("INSERT INTO PAYMENTMETHOD (ID, NAME, LABEL, BKCOLOR, ISENABLED, DORECEIVE) VALUES ('" + ShortGuid.NewGuid() + "', 'INSTORE', '" + Sql(SchedulerResource.PayType_Instore) + "', '#FF5FECD2', 1, 1)");
            dt_2_1_8.AddQuery("INSERT INTO PAYMENTMETHOD (ID, NAME, LABEL, BKCOLOR, ISENABLED, DORECEIVE) VALUES ('" + ShortGuid.NewGuid() + "', 'DEPOT', '" + Sql(SchedulerResource.PayType_Depot) + "', '#FF14C90B', 1, 1)");
            dt_2_1_8.AddQuery("INSERT INTO PAYMENTMETHOD (ID, NAME, LABEL, BKCOLOR, ISENABLED, DORECEIVE) VALUES ('" + ShortGuid.NewGuid() + "', 'BADDEBT', '" + Sql(SchedulerResource.PayType_BadDebit) + "', '#FFF18940', 1, 1)");
            dt_2_1_8.AddQuery("ALTER TABLE APPT ADD SECRESOURCEID VARCHAR(255) ");
            dt_2_1_8.AddQuery("ALTER TABLE SALERECORD ADD CLIENTID VARCHAR(255) ");
            updates.Add(dt_2_1_8);

            DbUpdater dt_2_2_0 = new DbUpdater("2.1.8", "2.2.0");
            dt_2_2_0.AddQuery("CREATE INDEX APPT_IDX1 ON APPT (STARTTIME, ID)");
            // Uses the latest StartTime per client, skipping NEW and CANCELLED appointments.
            // Appointments with a NULL Status are also left out, because the != comparisons yield
            // unknown rather than true.
            dt_2_2_0.AddQuery("CREATE OR ALTER VIEW CLIENT_LASTVISIT(CLIENTID,LASTVISIT) AS Select a.ClientId, Max(a.StartTime) as LastVisit from Appt a where a.Status != 'NEW' and a.Status != 'CANCELLED' group by a.ClientId ");
            updates.Add(dt_2_2_0);

        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Brien becomes O''Brien. A null value is returned as null, and concatenating null in C#
        /// adds nothing, so the literal ends up as ''.
        /// </summary>
        private static string Sql(string value) {
            return value == null ? value : value.Replace("'", "''");
        }
        /// <summary>
        /// Linear scan using string.Equals, which is exact and case-sensitive, so "2.1" does not
        /// match "2.1.0". A null dbVersion matches nothing and yields null.
        /// </summary>
        private DbUpdater getUpdater(string dbVersion) {
            foreach (DbUpdater up in updates) {
                if (up.FromVersion.Equals(dbVersion)) return up;
            }
            return null;
        }
        /// <summary>
        /// Uses the same match rule as getUpdater, so a true result here means runUpdate will find
        /// a step for the same version.
        /// </summary>
        public bool hasUpdate(string dbVersion) {
            foreach (DbUpdater up in updates) {
                if (up.FromVersion.Equals(dbVersion)) return true;
            }
            return false;
        }
        /// <summary>
        /// Runs the matching step's queries in insertion order, one RunQueryWithTrans call each,
        /// and returns the new version without storing it. With no matching step it returns
        /// fromVersion unchanged and runs nothing. If a query throws, the rest of the step is
        /// skipped and the exception propagates.
        /// </summary>
        public string runUpdate(string fromVersion) {
            DbUpdater u = getUpdater(fromVersion);
            if (u == null) return fromVersion;
            else {
                foreach (string q in u.Queris) {
                    settingDao.RunQueryWithTrans(q);
                }
                return u.ToVersion;
            }
        }
        /// <summary>
        /// Applies steps one at a time until the chain ends. Example: a stored "2.1.5" runs the
        /// 2.1.6, 2.1.7, 2.1.8 and 2.2.0 steps, and then hasUpdate("2.2.0") is false. The loop ends
        /// only because no step's ToVersion leads back to an earlier FromVersion.
        /// </summary>
        public void updateAll() {
            while (true) {
                // The setting is reread on each pass, so the version stored at the end of one pass
                // selects the next step.
                string vrs = settingDao.GetValue(SettingKey.DbVersion.ToString());
                if (hasUpdate(vrs)) {
                    // The version is stored only after runUpdate returns. If a query throws, the
                    // setting keeps the old version and the next call starts that step again from
                    // its first query.
                    settingDao.UpdateValue(SettingKey.DbVersion.ToString(), runUpdate(vrs));

                } else return;
            }
        }

    }
}
