#!/usr/bin/env bash
# Builds the library and runs every test with dotnet test (xunit on net48, under mono).
source "$(dirname "$0")/setup.sh"
cd "$root"

# A throwaway PostgreSQL cluster on 127.0.0.1:5432 (the port PostgreSQL.cs fixes), user and
# password renvavik, for the PostgreSQL tests.
pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
pgdir=$(mktemp -d)
chown postgres "$pgdir"
for cluster in $(pg_lsclusters -h | awk '$3 == 5432 && $4 == "online" {print $1 "/" $2}'); do
  pg_ctlcluster ${cluster%/*} ${cluster#*/} stop
done
echo renvavik > "$pgdir/pw"
runuser -u postgres -- "$pgbin/initdb" -D "$pgdir/data" -U renvavik --pwfile="$pgdir/pw" --auth=scram-sha-256 >/dev/null
runuser -u postgres -- "$pgbin/pg_ctl" -D "$pgdir/data" -l "$pgdir/log" -w \
  -o "-c listen_addresses=127.0.0.1 -c port=5432 -k $pgdir" start

# The SQL Server stand-in (stubs/SqlServer) on 127.0.0.1,1433, login sa, password Renvavik.1.
dotnet build stubs/SqlServer
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 1433 --data "$pgdir/mssql" --login sa --password Renvavik.1 &
pids="$pids $!"

stop_services() {
  runuser -u postgres -- "$pgbin/pg_ctl" -D "$pgdir/data" -m fast -w stop >/dev/null
  rm -rf "$pgdir"
}

dotnet build tests/RenvaVik.Tests
build_beep src/bin/Debug/net48 tests/RenvaVik.Tests/bin/Debug/net48
for i in $(seq 50); do
  (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null && break
  sleep 0.2
done
dotnet test tests/RenvaVik.Tests --no-build
