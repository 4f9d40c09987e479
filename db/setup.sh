#!/bin/bash
# Serves the data source mcm on this machine: MariaDB with the schema WFL. Run as root; rerunning is harmless.
set -e
cd "$(dirname "$0")"
if [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server > /dev/null
fi
grep -q ' mcm$' /etc/hosts || echo '127.0.0.1 mcm' >> /etc/hosts
if ! mariadb-admin ping > /dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    /usr/sbin/mariadbd --user=mysql > /tmp/mariadbd.log 2>&1 &
    for i in $(seq 60); do
        mariadb-admin ping > /dev/null 2>&1 && break
        sleep 1
    done
fi
mariadb < schema.sql
