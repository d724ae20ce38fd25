#!/usr/bin/env bash
# 启动测试与示例所需的服务器（可重复执行）：
#   MariaDB（MySQL 接口库 zalrilor_api），以及 SQL Server 的替身 stubs/SqlServer（见 README）。
# 以 root 运行（apt-get、service，以及 MariaDB root 的本地 socket 登录）。
set -e
cd "$(dirname "$0")/.."

DB_USER=zalrilor
DB_PASSWORD=zalrilor_pwd
API_DB=zalrilor_api

if ! command -v mysqld >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start

mariadb <<SQL
CREATE USER IF NOT EXISTS '$DB_USER'@'localhost' IDENTIFIED BY '$DB_PASSWORD';
CREATE USER IF NOT EXISTS '$DB_USER'@'127.0.0.1' IDENTIFIED BY '$DB_PASSWORD';
GRANT ALL PRIVILEGES ON $API_DB.* TO '$DB_USER'@'localhost', '$DB_USER'@'127.0.0.1';
DROP DATABASE IF EXISTS $API_DB;
CREATE DATABASE $API_DB CHARACTER SET utf8mb4;
SQL
mariadb $API_DB < src/Sql/zalrilor_MySql.sql
echo "MariaDB ready: database $API_DB"
