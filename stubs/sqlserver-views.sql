-- SQL Server stand-in: syscolumns, systypes and sysobjects as BaseDB.SchemaTable reads them,
-- over information_schema for the tables of the current database. systypes is a small table
-- that gives each MariaDB type the SQL Server type name BaseDB maps to a CLR type.
CREATE TABLE systypes (
    xtype INT NOT NULL PRIMARY KEY,
    name VARCHAR(128) NOT NULL,
    status INT NOT NULL DEFAULT 0,
    mariadb_type VARCHAR(64) NOT NULL UNIQUE
);
INSERT INTO systypes (xtype, name, mariadb_type) VALUES
    (1, 'varchar', 'varchar'), (2, 'char', 'char'), (3, 'text', 'text'), (4, 'text', 'tinytext'),
    (5, 'ntext', 'mediumtext'), (6, 'ntext', 'longtext'), (7, 'int', 'int'), (8, 'int', 'mediumint'),
    (9, 'smallint', 'smallint'), (10, 'tinyint', 'tinyint'), (11, 'bigint', 'bigint'),
    (12, 'decimal', 'decimal'), (13, 'float', 'double'), (14, 'real', 'float'),
    (15, 'datetime', 'datetime'), (16, 'datetime', 'date'), (17, 'datetime', 'timestamp'),
    (18, 'uniqueidentifier', 'uuid'), (19, 'bit', 'bit'), (20, 'binary', 'binary'),
    (21, 'varbinary', 'varbinary'), (22, 'image', 'blob'), (23, 'image', 'mediumblob'),
    (24, 'image', 'longblob');

CREATE VIEW sysobjects AS
    SELECT TABLE_NAME AS id, TABLE_NAME AS name
    FROM information_schema.TABLES
    WHERE TABLE_SCHEMA = DATABASE();

CREATE VIEW syscolumns AS
    SELECT c.TABLE_NAME AS id, c.COLUMN_NAME AS name, t.xtype, IF(c.IS_NULLABLE = 'YES', 1, 0) AS isnullable
    FROM information_schema.COLUMNS c
        INNER JOIN systypes t ON t.mariadb_type = c.DATA_TYPE
    WHERE c.TABLE_SCHEMA = DATABASE()
    ORDER BY c.TABLE_NAME, c.ORDINAL_POSITION;
