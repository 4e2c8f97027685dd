/* Tables of the host's Firebird database that the providers read: only the columns they name. */

create table TB_CUSTOMER (
    ID_CUSTOMER integer not null primary key,
    CUST_NAME varchar(100),
    CUST_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_CUST_ORDER (
    ID_CUST_ORDER integer not null primary key,
    ID_CUSTOMER integer,
    ID_CUST_RESP integer,
    ID_CUST_PROJECT integer,
    CUST_ORDER_NUMBER varchar(20),
    CUST_ORDER_NAME varchar(100),
    CUST_ORDER_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_CUST_PROJECT (
    ID_CUST_PROJECT integer not null primary key,
    ID_CUSTOMER integer,
    CUST_PROJECT_NAME varchar(100),
    CUST_PROJECT_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_CUST_RESP (
    ID_CUST_RESP integer not null primary key,
    ID_CUSTOMER integer,
    CUST_RESP_NAME varchar(100),
    CUST_RESP_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_DESPOOL (
    ID_DESPOOL integer not null primary key,
    ID_JOB integer,
    ID_PRINTER integer,
    ID_MEDIATYPE integer,
    DP_MEDIAWIDTHMM float,
    DP_MEDIALENGTHMM float,
    DP_COSTFACTORPERSQMETER float,
    DP_COPIESPRINTED integer,
    DP_STARTTIME timestamp,
    DP_ENDTIME timestamp,
    DP_TOTALSIZE bigint,
    DP_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_IMAGE (
    ID_IMAGE integer not null primary key,
    ID_JOB integer,
    IG_WIDTHMM float,
    IG_HEIGHTMM float,
    IG_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_INK (
    ID_INK integer not null primary key,
    ID_JOB integer,
    IK_DEVPRIMCOL integer,
    IK_UNITPERDOT integer,
    IK_DOTS bigint,
    IK_CORRECTION float,
    IK_COSTFACTORPERMILLILITER float,
    IK_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_JOB (
    ID_JOB integer not null primary key,
    ID_PRINTER integer,
    ID_PRINTENV integer,
    ID_MEDIATYPE integer,
    JB_JOBID integer,
    JB_JOBNAME varchar(255),
    JB_CREATED timestamp,
    JB_COPIESTOPRINT integer,
    JB_MEDIAWIDTHMM float,
    JB_CONSUMEMEDIAMM float,
    JB_JOBWIDTHMM float,
    JB_JOBLENGTHMM float,
    JB_COSTFACTORPERSQMETER float,
    JB_COSTFACTORPERHOUR float,
    JB_CURRENCYCODE integer,
    JB_COSTFACTORPRINTERPERSQM float,
    JB_PRENVTIME timestamp,
    JB_DATE_BUILT timestamp,
    JB_JOBGUID varchar(38),
    ID_CUST_ORDER integer,
    JB_PREVIEW blob sub_type binary,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_MEDIATYPE (
    ID_MEDIATYPE integer not null primary key,
    ME_NAME varchar(100),
    ME_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_PRINTENV (
    ID_PRINTENV integer not null primary key,
    PE_NAME varchar(100),
    PE_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_PRINTER (
    ID_PRINTER integer not null primary key,
    PR_NAME varchar(100),
    PR_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_RIP (
    ID_RIP integer not null primary key,
    ID_JOB integer,
    ID_PRINTER integer,
    RP_COPIESPRINTED integer,
    RP_STARTTIME timestamp,
    RP_ENDTIME timestamp,
    RP_DATE_BUILT timestamp,
    DATA_CONSUMED integer default 0 not null
);

create table TB_PDATA_VERSION (
    ID_VERSION integer not null primary key,
    VE_VERSION integer,
    NEW_DATABASE integer,
    GUID varchar(38)
);

insert into TB_PDATA_VERSION (ID_VERSION, VE_VERSION, NEW_DATABASE, GUID)
    values (1, 1, 1, uuid_to_char(gen_uuid()));

commit;
