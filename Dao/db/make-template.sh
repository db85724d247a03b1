#!/usr/bin/env bash
# Builds the template database Scheduler.fdb (schema version 2.0) next to this
# script from schema-2.0.sql, as an embedded Firebird 3 database (no server
# needed). The programs copy this file at first start and then run the upgrade
# chain of Service/src/DbService.cs on it.
#
# Needs isql from Firebird 3 (Debian: firebird3.0-utils provides isql-fb, and
# firebird3.0-server-core the embedded engine). Set ISQL to use another binary.
# Usage: bash Dao/db/make-template.sh [output.fdb]
set -euo pipefail

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
schema="$here/schema-2.0.sql"
db="${1:-$here/Scheduler.fdb}"
case "$db" in /*) ;; *) db="$PWD/$db" ;; esac

isql="${ISQL:-}"
if [ -z "$isql" ]; then
    for c in isql-fb isql /opt/firebird/bin/isql; do
        if command -v "$c" >/dev/null 2>&1; then isql="$c"; break; fi
    done
fi
if [ -z "$isql" ]; then
    echo "make-template.sh: Firebird isql not found (install firebird3.0-utils or set ISQL)" >&2
    exit 1
fi

# The password must match the connection string in
# Dao/src/Generic/SessionProvider.cs (embedded access does not check it).
password='YOUR_DB_PASSWORD'

rm -f "$db"
script="$(mktemp)"
trap 'rm -f "$script"' EXIT
{
    echo "SET SQL DIALECT 3;"
    echo "CREATE DATABASE '$db' USER 'SYSDBA' PASSWORD '$password' PAGE_SIZE 8192 DEFAULT CHARACTER SET UTF8;"
    cat "$schema"
} > "$script"

if ! "$isql" -q -bail -i "$script"; then
    echo "make-template.sh: schema script failed; removing $db" >&2
    rm -f "$db"
    exit 1
fi
chmod 644 "$db"
echo "created $db"
