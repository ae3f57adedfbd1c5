#!/bin/bash
# Stand-in for the access-control system's SQL Server database: starts Debian's PostgreSQL on
# 127.0.0.1 as the postgres user, creates the role and database that src/App.config names and
# loads maps.sql. Running it again, or with PostgreSQL already up, leaves the same maps.
set -euo pipefail
cd "$(dirname "$0")"
version=$(ls /usr/lib/postgresql | sort -V | tail -1)
pg_lsclusters -h | grep -q "^$version main" || pg_createcluster "$version" main
pg_ctlcluster "$version" main status >/dev/null || pg_ctlcluster "$version" main start -- -o "-c listen_addresses=127.0.0.1"
pgsql() { runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1 "$@"; }
pgsql -c "SELECT 1 FROM pg_roles WHERE rolname = 'mapsvector'" | grep -q 1 ||
    pgsql -c "CREATE ROLE mapsvector LOGIN PASSWORD 'mapsvector'"
pgsql -c "SELECT 1 FROM pg_database WHERE datname = 'mapsvector'" | grep -q 1 ||
    pgsql -c "CREATE DATABASE mapsvector OWNER mapsvector"
PGPASSWORD=mapsvector psql -qtA -v ON_ERROR_STOP=1 -h 127.0.0.1 -U mapsvector -d mapsvector -f maps.sql
