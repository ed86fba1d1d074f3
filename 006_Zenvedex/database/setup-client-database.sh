#!/usr/bin/env bash
# Sets up the local client database of the Release Manager: PostgreSQL on 127.0.0.1:5432, role
# "release" (password "release"), database "release_client" with the table of client-database.sql,
# and the ODBC data source "ReleaseClient" in /etc/odbc.ini. Safe to run again: only what is
# missing is created. Run as root on Debian after
#     apt-get install postgresql unixodbc odbc-postgresql
# Usage: bash 006_Zenvedex/database/setup-client-database.sh [seed.sql ...]
# Each seed file is loaded into release_client as user "release" on every run, so it should be
# written to run twice (e.g. INSERT ... ON CONFLICT DO NOTHING).
set -euo pipefail

here=$(cd "$(dirname "$0")" && pwd)
schema="$here/client-database.sql"
role=release
password=release
database=release_client
dsn=ReleaseClient
driver="PostgreSQL Unicode"
port=5432

fail()
{
    echo "setup-client-database: $*" >&2
    exit 1
}

[ "$(id -u)" -eq 0 ] || fail "run as root"
command -v pg_lsclusters >/dev/null || fail "postgresql is not installed"
command -v odbcinst >/dev/null || fail "unixodbc is not installed"
for seed in "$@"; do
    [ -f "$seed" ] || fail "seed file not found: $seed"
done

# The cluster on port 5432: created when the machine has none, started when it is down.
if [ -z "$(pg_lsclusters -h)" ]; then
    version=$(ls /usr/lib/postgresql | sort -n | tail -1)
    pg_createcluster --port "$port" "$version" main >/dev/null
fi
line=$(pg_lsclusters -h | awk -v p="$port" '$3 == p { print $1, $2, $4; exit }')
[ -n "$line" ] || fail "no PostgreSQL cluster uses port $port (see pg_lsclusters)"
read -r version cluster status <<<"$line"
if [ "$status" != "online" ]; then
    pg_ctlcluster "$version" "$cluster" start || fail "cannot start cluster $version/$cluster"
fi

# Administration as the postgres superuser over the local socket.
as_postgres()
{
    (cd / && runuser -u postgres -- psql -p "$port" -v ON_ERROR_STOP=1 -qAt "$@")
}
# Work as the owner over TCP with the password, as the program connects.
as_owner()
{
    PGPASSWORD="$password" psql -h 127.0.0.1 -p "$port" -U "$role" -d "$database" -v ON_ERROR_STOP=1 -q "$@"
}

if [ -z "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = '$role'")" ]; then
    as_postgres -c "CREATE ROLE $role LOGIN PASSWORD '$password'"
fi
if [ -z "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = '$database'")" ]; then
    as_postgres -c "CREATE DATABASE $database OWNER $role"
fi
if [ -z "$(as_owner -At -c "SELECT to_regclass('public.release_client')")" ]; then
    as_owner -f "$schema"
fi
for seed in "$@"; do
    as_owner -f "$seed" >/dev/null
done

# The data source; the user name and password come with each connection string.
grep -q "^\[$driver\]" /etc/odbcinst.ini 2>/dev/null || fail "ODBC driver '$driver' is not registered in /etc/odbcinst.ini (install odbc-postgresql)"
if ! grep -q "^\[$dsn\]" /etc/odbc.ini 2>/dev/null; then
    [ ! -s /etc/odbc.ini ] || [ -z "$(tail -c 1 /etc/odbc.ini)" ] || echo >> /etc/odbc.ini
    cat >> /etc/odbc.ini <<EOF
[$dsn]
Description = Release Manager client database
Driver = $driver
Servername = 127.0.0.1
Port = $port
Database = $database
EOF
fi

# The data source answers through unixODBC as the program reaches it.
echo "SELECT count(*) FROM release_client" | isql -b "$dsn" "$role" "$password" >/dev/null \
    || fail "data source $dsn does not answer (isql $dsn $role ...)"
echo "setup-client-database: data source $dsn ready (database $database on 127.0.0.1:$port)"
