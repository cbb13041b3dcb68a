#!/usr/bin/env bash
# Stand-in for SQL Server: starts MariaDB on this machine if it is not running, then makes the
# database erpbi anew, with the user erpbi (password erpbi) that the tests' and the example's
# connection string names, the schema shipped under src/ and the system views BaseDB reads.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)

if ! mysqladmin ping --silent >/dev/null 2>&1; then
    service mariadb start >/dev/null 2>&1 || (mysqld_safe >/dev/null 2>&1 &)
    for _ in $(seq 60); do
        mysqladmin ping --silent >/dev/null 2>&1 && break
        sleep 1
    done
fi

mysql -uroot <<'SQL'
DROP DATABASE IF EXISTS erpbi;
CREATE DATABASE erpbi;
CREATE USER IF NOT EXISTS 'erpbi'@'localhost' IDENTIFIED BY 'erpbi';
CREATE USER IF NOT EXISTS 'erpbi'@'%' IDENTIFIED BY 'erpbi';
GRANT ALL ON erpbi.* TO 'erpbi'@'localhost';
GRANT ALL ON erpbi.* TO 'erpbi'@'%';
SQL
mysql -uroot erpbi < "$root/src/Common/Schedule/HRMS_JobSchedulers.sql"
mysql -uroot erpbi < "$root/stubs/sqlserver-views.sql"
