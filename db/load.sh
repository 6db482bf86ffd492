#!/usr/bin/env bash
# (Re)creates the database "dalnovio" and loads db/*.sql in name order as its owner role
# dalnovio_admin (the login "admin" of the program; password as the login code encodes "admin").
set -euo pipefail
cd "$(dirname "$0")"
DB=${DALNOVIO_DB:-dalnovio}
ROLE=${DB}_admin
PASS='422747-357911-127718-22577-317430-285343-1331-1000-'
psql_su() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $*"; }
psql_su "-d postgres" <<SQL
SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = '$DB' AND pid <> pg_backend_pid();
DROP DATABASE IF EXISTS $DB;
DO \$\$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = '$ROLE') THEN CREATE ROLE $ROLE LOGIN; END IF;
END \$\$;
ALTER ROLE $ROLE PASSWORD '$PASS' CREATEROLE;
ALTER ROLE $ROLE SET datestyle = 'ISO, DMY';
CREATE DATABASE $DB OWNER $ROLE;
SQL
for f in $(ls *.sql 2>/dev/null | sort); do
  echo "db: $f"
  cat "$f" | su postgres -c "psql -v ON_ERROR_STOP=1 -q -d $DB -c 'SET ROLE $ROLE' -f -" >/dev/null
done
