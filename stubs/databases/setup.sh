#!/usr/bin/env bash
# Starts MariaDB and Firebird 3 (Debian's mariadb-server and firebird3.0-server) and creates the
# accounts and the Pcn6 database that the tests and a person trying the imports use:
#   Pcn6:     127.0.0.1:3306, database pcn6, user pcn6, password pcn6pass (schema pcn6.sql loaded)
#   Planar16: 127.0.0.1, user PLANAR, password planarpass (a database is made with planar16.sql)
# Run as root. Starts only what is not running yet.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

pgrep -x mariadbd >/dev/null || service mariadb start
for i in $(seq 1 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
mysql -e "CREATE DATABASE IF NOT EXISTS pcn6 CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'pcn6'@'%' IDENTIFIED BY 'pcn6pass';
  CREATE USER IF NOT EXISTS 'pcn6'@'localhost' IDENTIFIED BY 'pcn6pass';
  GRANT ALL ON pcn6.* TO 'pcn6'@'%';
  GRANT ALL ON pcn6.* TO 'pcn6'@'localhost';"
mysql pcn6 < "$here/pcn6.sql"

pgrep -x firebird >/dev/null || service firebird3.0 start
for i in $(seq 1 30); do (echo > /dev/tcp/127.0.0.1/3050) 2>/dev/null && break; sleep 1; done
. /etc/firebird/3.0/SYSDBA.password
rm -f /tmp/planar16-setup.fdb
isql-fb -q -user "$ISC_USER" -password "$ISC_PASSWORD" <<SQL
CREATE DATABASE 'localhost:/tmp/planar16-setup.fdb';
CREATE OR ALTER USER PLANAR PASSWORD 'planarpass';
GRANT CREATE DATABASE TO USER PLANAR;
COMMIT;
SQL
