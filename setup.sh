#!/usr/bin/env bash
# Sets this machine up for the library, as root; safe to run again. Installs Mono and the Firebird 3
# server, starts Firebird, gives SYSDBA the password that BaseStorage.Connection names, creates the
# database fresh from Zebra.DataAccess/schema.sql at the path the code builds, builds the GetACP
# stand-in and puts the settings file where BaseStorage reads it under Mono (MONO_IOMAP=all).
set -euo pipefail
cd "$(dirname "$0")"

export DEBIAN_FRONTEND=noninteractive
apt-get update -qq
apt-get install -y -qq mono-devel firebird3.0-server firebird3.0-utils gcc >/dev/null

service firebird3.0 start
for i in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null && break; sleep 1; done

password=$(sed -n 's/.*User=SYSDBA;Password=\([^;]*\);.*/\1/p' Zebra.DataAccess/BaseStorage.cs)
userDir=$(sed -n 's/^UserDir=//p' Zebra.DataAccess/ES_HKLM.ini)
database="$userDir\\Data\\Database\\PpDatabase.fdb"

# A fresh database; SYSDBA has either the code's password already or the one the package gave it.
rm -f "$database"
. /etc/firebird/3.0/SYSDBA.password
for current in "$password" "$ISC_PASSWORD"; do
    if isql-fb -q -b -user SYSDBA -password "$current" 2>/dev/null <<SQL
create database 'localhost:$database' user 'SYSDBA' password '$current';
alter user SYSDBA password '$password';
commit;
SQL
    then break; fi
done
isql-fb -q -b -user SYSDBA -password "$password" -i Zebra.DataAccess/schema.sql "localhost:$database"

gcc -shared -fPIC -o stubs/kernel32/libkernel32.so stubs/kernel32/kernel32.c
cp Zebra.DataAccess/ES_HKLM.ini /ES_HKLM.ini
