#!/usr/bin/env bash
# 启动测试与示例所需的服务器（可重复执行）：
#   MariaDB（MySQL 接口库 zalrilor_api），以及 SQL Server 的替身 stubs/SqlServer（见 README）。
# 以 root 运行（apt-get、service，以及 MariaDB root 的本地 socket 登录）。
set -e
cd "$(dirname "$0")/.."
export PATH="$PATH:/usr/sbin:/sbin"

DB_USER=zalrilor
DB_PASSWORD=zalrilor_pwd
API_DB=zalrilor_api
SQLSERVER_DB=zalrilor
SQLSERVER_PORT=1433
STANDIN_PID=/tmp/zalrilor-sqlserver-standin.pid
STANDIN_LOG=/tmp/zalrilor-sqlserver-standin.log

if ! command -v mysqld >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start

mariadb <<SQL
CREATE USER IF NOT EXISTS '$DB_USER'@'localhost' IDENTIFIED BY '$DB_PASSWORD';
CREATE USER IF NOT EXISTS '$DB_USER'@'127.0.0.1' IDENTIFIED BY '$DB_PASSWORD';
GRANT ALL PRIVILEGES ON $API_DB.* TO '$DB_USER'@'localhost', '$DB_USER'@'127.0.0.1';
GRANT ALL PRIVILEGES ON $SQLSERVER_DB.* TO '$DB_USER'@'localhost', '$DB_USER'@'127.0.0.1';
DROP DATABASE IF EXISTS $API_DB;
CREATE DATABASE $API_DB CHARACTER SET utf8mb4;
SQL
mariadb $API_DB < src/Sql/zalrilor_MySql.sql
echo "MariaDB ready: database $API_DB"

# SQL Server 替身：每次启动都重建数据库 $SQLSERVER_DB 并执行 T-SQL 结构脚本
dotnet build stubs/SqlServer -c Release -v q -nologo
if [ -f "$STANDIN_PID" ] && grep -q SqlServer.dll "/proc/$(cat "$STANDIN_PID")/cmdline" 2>/dev/null; then
    kill "$(cat "$STANDIN_PID")"
    sleep 1
fi
setsid dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll src/Sql/zalrilor_SqlServer.sql \
    --port "$SQLSERVER_PORT" --database "$SQLSERVER_DB" --user "$DB_USER" --password "$DB_PASSWORD" \
    </dev/null >"$STANDIN_LOG" 2>&1 &
echo $! > "$STANDIN_PID"
for i in $(seq 1 60); do
    if (echo > /dev/tcp/127.0.0.1/$SQLSERVER_PORT) 2>/dev/null; then
        echo "SQL Server stand-in ready on 127.0.0.1:$SQLSERVER_PORT"
        exit 0
    fi
    sleep 1
done
cat "$STANDIN_LOG"
echo "SQL Server stand-in did not start" >&2
exit 1
