/*
 * Scheduler database schema as it stood at version 2.0 (isql syntax).
 *
 * This is the starting point of the upgrade chain in Service/src/DbService.cs
 * (2.0 -> 2.1.0 -> 2.1.5 -> 2.1.6 -> 2.1.7 -> 2.1.8 -> 2.2.0), which the programs run
 * at start-up. So this script must NOT contain what the chain adds later:
 *   - tables the chain creates: APPROLE, SYNCINFO, INVOICETAXITEM, SALERECORDTAXITEM,
 *     MYPRODUCT, CATITEM, CATPRODITEM, PREPURCHASEDITEM, DYFIELD, DYENTRY, PAYMENTMETHOD;
 *   - columns the chain adds: APPT.SECRESOURCEID, CLIENT.REFERREDBY/FILENO/LABEL,
 *     MYSERVICE.TAXS/CODE/BARCODE, SALERECORD.CLIENTID;
 *   - the unique constraints UNQ1_APPT/CLIENT/INVOICE/RESOURCEINFO/SALERECORD on the
 *     number columns and the index APPT_IDX1.
 * APPT.REMARK is widened to VARCHAR(5000) by step 2.1.5; TAXITEM is dropped and
 * rebuilt by step 2.1.7.
 *
 * Column names are the NHibernate mapping defaults (property name in upper case,
 * see Dao/src/Mappings/*.hbm.xml), except APPSETTING.SETTINGKEY/SETTINGVALUE
 * (KEY/VALUE; VALUE is a reserved word in Firebird 3).
 * Types: VARCHAR for strings, TIMESTAMP for DateTime, DECIMAL(18,6) for decimal,
 * INTEGER for int, SMALLINT (0/1) for bool, BLOB SUB_TYPE 0 for byte[].
 *
 * make-template.sh in this folder supplies CREATE DATABASE and runs this script.
 */

SET SQL DIALECT 3;

/* ---------------------------------------------------------------- settings */

CREATE TABLE APPSETTING (
    ID            VARCHAR(255) NOT NULL,
    SETTINGKEY    VARCHAR(255),
    SETTINGVALUE  VARCHAR(4000),
    CONSTRAINT PK_APPSETTING PRIMARY KEY (ID),
    CONSTRAINT UNQ1_APPSETTING UNIQUE (SETTINGKEY)
);

CREATE TABLE ACCOUNT (
    ID           VARCHAR(255) NOT NULL,
    CREATEDBY    VARCHAR(255),
    CREATEDAT    TIMESTAMP,
    UPDATEDBY    VARCHAR(255),
    UPDATEDAT    TIMESTAMP,
    NAME         VARCHAR(255),
    PASSSALT     VARCHAR(255),
    PASS         VARCHAR(255),
    LASTLOGIN    TIMESTAMP,
    REFID        VARCHAR(255),
    ISACTIVE     SMALLINT,
    PERMISSIONS  VARCHAR(2000),
    SOURCEIP     VARCHAR(255),
    CONSTRAINT PK_ACCOUNT PRIMARY KEY (ID),
    CONSTRAINT UNQ1_ACCOUNT UNIQUE (NAME)
);

CREATE TABLE LOG (
    ID         VARCHAR(255) NOT NULL,
    CREATEDAT  TIMESTAMP,
    CREATEDBY  VARCHAR(255),
    MSG        VARCHAR(4000),
    LOGTYPE    VARCHAR(255),
    REFID      VARCHAR(255),
    CONSTRAINT PK_LOG PRIMARY KEY (ID)
);

/* ---------------------------------------------------------------- people */

CREATE TABLE CLIENT (
    ID               VARCHAR(255) NOT NULL,
    CREATEDBY        VARCHAR(255),
    CREATEDAT        TIMESTAMP,
    UPDATEDBY        VARCHAR(255),
    UPDATEDAT        TIMESTAMP,
    FIRSTNAME        VARCHAR(255),
    LASTNAME         VARCHAR(255),
    GENDER           VARCHAR(255),
    BIRTHDATE        VARCHAR(255),
    TITLE            VARCHAR(255),
    PATIENTNO        INTEGER,
    ADRS             VARCHAR(255),
    CITY             VARCHAR(255),
    PROVINCE         VARCHAR(255),
    COUNTRY          VARCHAR(255),
    POSTCODE         VARCHAR(255),
    HOMEPHONE        VARCHAR(255),
    WORKPHONE        VARCHAR(255),
    CELLPHONE        VARCHAR(255),
    EMAIL            VARCHAR(255),
    ISACTIVE         SMALLINT,
    OTHER            VARCHAR(1000),
    NOTES            VARCHAR(4000),
    PREFEREDCONTACT  VARCHAR(255),
    CONSTRAINT PK_CLIENT PRIMARY KEY (ID)
);

CREATE TABLE RESOURCEINFO (
    ID            VARCHAR(255) NOT NULL,
    RESOURCENO    INTEGER,
    FIRSTNAME     VARCHAR(255),
    LASTNAME      VARCHAR(255),
    HOURRATE      INTEGER,
    RATETYPE      VARCHAR(255),
    TITLE         VARCHAR(255),
    ISACTIVE      SMALLINT,
    EXTRA         VARCHAR(2000),
    EMAIL         VARCHAR(255),
    DISPLAYORDER  INTEGER,
    CONSTRAINT PK_RESOURCEINFO PRIMARY KEY (ID)
);

/* Working hours of a resource (entity TimeSpanInfo, DAYOFWEEK holds the enum name). */
CREATE TABLE TIMESPANINFO (
    ID           VARCHAR(255) NOT NULL,
    RESOURCEID   VARCHAR(255),
    DAYOFWEEK    VARCHAR(255),
    STARTHOUR    INTEGER,
    STARTMINUTE  INTEGER,
    STARTSECOND  INTEGER,
    ENDHOUR      INTEGER,
    ENDMINUTE    INTEGER,
    ENDSECOND    INTEGER,
    CONSTRAINT PK_TIMESPANINFO PRIMARY KEY (ID)
);

CREATE INDEX TIMESPANINFO_IDX1 ON TIMESPANINFO (RESOURCEID);

/* ---------------------------------------------------------------- services */

/* TAXS, CODE and BARCODE are added by steps 2.1.7 and 2.1.8. */
CREATE TABLE MYSERVICE (
    ID           VARCHAR(255) NOT NULL,
    NAME         VARCHAR(255),
    FEE          DECIMAL(18,6),
    DURATION     INTEGER,
    ISACTIVE     SMALLINT,
    DESCRIPTION  VARCHAR(2000),
    CONSTRAINT PK_MYSERVICE PRIMARY KEY (ID)
);

/* Dropped and rebuilt by step 2.1.7. */
CREATE TABLE TAXITEM (
    ID        VARCHAR(255) NOT NULL,
    NAME      VARCHAR(255),
    TAXVALUE  DECIMAL(18,6),
    CONSTRAINT PK_TAXITEM PRIMARY KEY (ID)
);

/* ---------------------------------------------------------------- appointments */

/* REMARK is widened to VARCHAR(5000) by step 2.1.5; SECRESOURCEID is added by 2.1.8. */
CREATE TABLE APPT (
    ID           VARCHAR(255) NOT NULL,
    CREATEDBY    VARCHAR(255),
    CREATEDAT    TIMESTAMP,
    UPDATEDBY    VARCHAR(255),
    UPDATEDAT    TIMESTAMP,
    APPTNO       INTEGER,
    CLIENTID     VARCHAR(255),
    RESOURCEID   VARCHAR(255),
    SERVICEID    VARCHAR(255),
    SERVICENAME  VARCHAR(255),
    FEE          DECIMAL(18,6),
    STARTTIME    TIMESTAMP,
    ENDTIME      TIMESTAMP,
    CLOSEAT      TIMESTAMP,
    STATUS       VARCHAR(255),
    REMARK       VARCHAR(1000),
    SUMMARY      VARCHAR(2000),
    CONSTRAINT PK_APPT PRIMARY KEY (ID)
);

CREATE INDEX APPT_IDX_CLIENTID ON APPT (CLIENTID);

/* ---------------------------------------------------------------- sales and billing */

/* CLIENTID is added by step 2.1.8. ORDERID holds the id of the appointment
   (or other order item) the record was made for. */
CREATE TABLE SALERECORD (
    ID           VARCHAR(255) NOT NULL,
    CREATEDBY    VARCHAR(255),
    CREATEDAT    TIMESTAMP,
    UPDATEDBY    VARCHAR(255),
    UPDATEDAT    TIMESTAMP,
    RECORDNO     INTEGER,
    PRODUCTID    VARCHAR(255),
    PRODUCTNAME  VARCHAR(255),
    PRODUCTINFO  VARCHAR(2000),
    ORDERID      VARCHAR(255),
    UNITPRICE    DECIMAL(18,6),
    UNITCOST     DECIMAL(18,6),
    QTY          INTEGER,
    SOLDBY       VARCHAR(255),
    COMMISSION   DECIMAL(18,6),
    CONSTRAINT PK_SALERECORD PRIMARY KEY (ID)
);

CREATE INDEX SALERECORD_IDX_ORDERID ON SALERECORD (ORDERID);
CREATE INDEX SALERECORD_IDX_PRODUCTID ON SALERECORD (PRODUCTID);

/* BILLTO holds the client id. */
CREATE TABLE INVOICE (
    ID           VARCHAR(255) NOT NULL,
    CREATEDBY    VARCHAR(255),
    CREATEDAT    TIMESTAMP,
    UPDATEDBY    VARCHAR(255),
    UPDATEDAT    TIMESTAMP,
    INVOICENO    INTEGER,
    BILLTO       VARCHAR(255),
    SHIPTO       VARCHAR(255),
    REMARK       VARCHAR(2000),
    BILLINGDATE  TIMESTAMP,
    ISVALID      SMALLINT,
    COMMENTS     VARCHAR(2000),
    CONSTRAINT PK_INVOICE PRIMARY KEY (ID)
);

CREATE INDEX INVOICE_IDX_BILLTO ON INVOICE (BILLTO);

/* REFID holds the id of the sale record the line bills. */
CREATE TABLE INVOICELINE (
    ID           VARCHAR(255) NOT NULL,
    INVOICEID    VARCHAR(255),
    REFID        VARCHAR(255),
    NAME         VARCHAR(255),
    DESCRIPTION  VARCHAR(2000),
    QTY          INTEGER,
    UNIT         DECIMAL(18,6),
    CONSTRAINT PK_INVOICELINE PRIMARY KEY (ID)
);

CREATE INDEX INVOICELINE_IDX_INVOICEID ON INVOICELINE (INVOICEID);
CREATE INDEX INVOICELINE_IDX_REFID ON INVOICELINE (REFID);

/* ACCOUNTID holds the paying client's id. */
CREATE TABLE PAYMENT (
    ID               VARCHAR(255) NOT NULL,
    CREATEDBY        VARCHAR(255),
    CREATEDAT        TIMESTAMP,
    UPDATEDBY        VARCHAR(255),
    UPDATEDAT        TIMESTAMP,
    INVOICEID        VARCHAR(255),
    ACCOUNTID        VARCHAR(255),
    AMOUNT           DECIMAL(18,6),
    TRANSACTIONTYPE  VARCHAR(255),
    TRANSACTIONDATE  TIMESTAMP,
    NOTE             VARCHAR(2000),
    CONSTRAINT PK_PAYMENT PRIMARY KEY (ID)
);

CREATE INDEX PAYMENT_IDX_INVOICEID ON PAYMENT (INVOICEID);

/* Loyalty points of a client. */
CREATE TABLE POINTITEM (
    ID           VARCHAR(255) NOT NULL,
    CREATEDBY    VARCHAR(255),
    CREATEDAT    TIMESTAMP,
    UPDATEDBY    VARCHAR(255),
    UPDATEDAT    TIMESTAMP,
    CLIENTID     VARCHAR(255),
    DESCRIPTION  VARCHAR(1000),
    POINTS       INTEGER,
    SOURCENAME   VARCHAR(255),
    SOURCEID     VARCHAR(255),
    CONSTRAINT PK_POINTITEM PRIMARY KEY (ID)
);

/* ---------------------------------------------------------------- files */

/* CLIENTID holds the owner's id. */
CREATE TABLE MYFILE (
    ID         VARCHAR(255) NOT NULL,
    CREATEDBY  VARCHAR(255),
    CREATEDAT  TIMESTAMP,
    UPDATEDBY  VARCHAR(255),
    UPDATEDAT  TIMESTAMP,
    CLIENTID   VARCHAR(255),
    FILENAME   VARCHAR(1000),
    FILEEXT    VARCHAR(255),
    CONSTRAINT PK_MYFILE PRIMARY KEY (ID)
);

/* The bytes of a MYFILE row, linked by FILEID. */
CREATE TABLE FILEBODY (
    ID        VARCHAR(255) NOT NULL,
    FILEID    VARCHAR(255),
    BODYDATA  BLOB SUB_TYPE 0,
    CONSTRAINT PK_FILEBODY PRIMARY KEY (ID)
);

CREATE INDEX FILEBODY_IDX_FILEID ON FILEBODY (FILEID);

/* ---------------------------------------------------------------- views */

/* Amount paid per invoice: the sum of its payments. An invoice without payments
   has no row. */
CREATE VIEW INVOICE_PAID (ID, PAID) AS
    select p.invoiceid, sum(coalesce(p.amount, 0))
    from payment p
    where p.invoiceid is not null
    group by p.invoiceid;

/* Per-line sums. At 2.0 there are no per-line taxes, so TAX is 0; step 2.1.7
   redefines this view (CREATE OR ALTER) to add the line's INVOICETAXITEM amounts. */
CREATE VIEW INVOICE_LINE_SUM_VIEW (ID, INVOICEID, TAX, SUBTOTAL) AS
    select il.id, il.invoiceid, cast(0 as numeric(18,6)) as tax,
           coalesce(il.unit, 0) * coalesce(il.qty, 0) as subtotal
    from invoiceline il;

/* Invoice total: the sum of its lines' subtotals and taxes (null for an invoice
   without lines). Step 2.1.7 recreates it (CREATE OR ALTER) with an equivalent definition. */
CREATE VIEW INVOICE_TOTAL (ID, INVOICENO, TOTAL) AS
    select i.id, i.invoiceno, sum(il.tax + il.subtotal) as total
    from invoice i
    left join invoice_line_sum_view il on il.invoiceid = i.id
    group by i.id, i.invoiceno;

/* The invoice of an appointment, with its total and the amount paid on it.
   ID is the appointment id: appointment -> SALERECORD.ORDERID,
   sale record -> INVOICELINE.REFID, line -> INVOICE. Reads INVOICE_TOTAL, so the
   total includes the tax items once step 2.1.7 has redefined the line sums. */
CREATE VIEW APPT_INVOICE (ID, INVOICEID, INVOICENO, TOTAL, PAID) AS
    select distinct sr.orderid, i.id, i.invoiceno,
           coalesce(it.total, 0), coalesce(ip.paid, 0)
    from salerecord sr
    inner join invoiceline il on il.refid = sr.id
    inner join invoice i on i.id = il.invoiceid
    left join invoice_total it on it.id = i.id
    left join invoice_paid ip on ip.id = i.id
    where sr.orderid is not null;

/* ---------------------------------------------------------------- version */

INSERT INTO APPSETTING (ID, SETTINGKEY, SETTINGVALUE) VALUES ('EoT96l51S0STp-ro4w8Jgw', 'DbVersion', '2.0');

COMMIT;
