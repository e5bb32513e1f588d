#!/usr/bin/env bash
# Installs and starts MariaDB when it is absent, then makes the databases ralrevel and
# ralrevel_secondary anew from schema.sql and seed.sql, and the account the program signs in with.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mariadbd >/dev/null && [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mysqladmin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    (/usr/sbin/mariadbd --user=mysql >/tmp/mariadbd.log 2>&1 &)
    for _ in $(seq 60); do
        mysqladmin ping --silent >/dev/null 2>&1 && break
        sleep 1
    done
fi

for database in ralrevel ralrevel_secondary; do
    mysql -e "DROP DATABASE IF EXISTS $database; CREATE DATABASE $database CHARACTER SET utf8mb4"
    mysql "$database" < schema.sql
    mysql "$database" < seed.sql
done
mysql -e "CREATE USER IF NOT EXISTS 'ralrevel'@'127.0.0.1' IDENTIFIED BY 'ralrevel';
    GRANT ALL ON ralrevel.* TO 'ralrevel'@'127.0.0.1';
    GRANT ALL ON ralrevel_secondary.* TO 'ralrevel'@'127.0.0.1';"
