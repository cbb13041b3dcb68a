-- Table of scheduled jobs read and written by JobEntryFactory and JobSchedulerRuleService.
-- ConnectionString holds JobEntry.Count as text. ID holds the job's Guid as text, so the same
-- script runs on SQL Server and on the MariaDB stand-in.
CREATE TABLE HRMS_JobSchedulers (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    TaskName NVARCHAR(1000) NULL,
    StartAtTime DATETIME NULL,
    ConnectionString NVARCHAR(200) NULL,
    Args NVARCHAR(4000) NULL
);
