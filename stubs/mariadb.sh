#!/usr/bin/env bash
# Part of the stand-in for SQL Server: installs Debian's mariadb-server if it is missing, starts it,
# makes the database importdb and its user afresh, and loads sql/schema.sql.
set -e
cd "$(dirname "$0")/.."
if ! command -v mariadbd >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
service mariadb start
mariadb <<'SQL'
DROP DATABASE IF EXISTS importdb;
CREATE DATABASE importdb CHARACTER SET utf8mb4;
DROP USER IF EXISTS importdb@localhost;
CREATE USER importdb@localhost IDENTIFIED BY 'importdb';
GRANT ALL ON importdb.* TO importdb@localhost;
SQL
mariadb importdb < sql/schema.sql
