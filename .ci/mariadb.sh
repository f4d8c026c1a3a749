#!/usr/bin/env bash
# Starts the MariaDB server the program and the tests reach: own data directory, 127.0.0.1 only,
# lower_case_table_names=1, utf8mb4 (the client's too, whatever the locale); makes the users
# Gateway.cs names and loads the schema.
# Safe to rerun: an existing data directory, a running server and existing rows are kept.
# --fresh (.ci/run) drops the databases first: a table of an older schema stays as it was otherwise.
# ZALVARA_DB_DIR (default /var/tmp/zalvara-mariadb), ZALVARA_DB_PORT (default 26661, the
# default of CommonOptions.DatabaseServerPort). Stop: kill "$(cat "$ZALVARA_DB_DIR/mariadb.pid")".
set -euo pipefail
cd "$(dirname "$0")/.."
dir=${ZALVARA_DB_DIR:-/var/tmp/zalvara-mariadb}
port=${ZALVARA_DB_PORT:-26661}
me=$(id -un)
mkdir -p "$dir"
cat > "$dir/my.cnf" <<EOF
[mysqld]
user=$me
datadir=$dir/data
socket=$dir/mariadb.sock
pid-file=$dir/mariadb.pid
log-error=$dir/mariadb.err
port=$port
bind-address=127.0.0.1
skip-name-resolve
lower_case_table_names=1
character-set-server=utf8mb4
collation-server=utf8mb4_general_ci
[client]
default-character-set=utf8mb4
EOF
sql() { mariadb --defaults-file="$dir/my.cnf" --socket="$dir/mariadb.sock" -u "$me" "$@"; }
if [ ! -d "$dir/data/mysql" ]; then
  mariadb-install-db --defaults-file="$dir/my.cnf" --auth-root-socket-user="$me" >"$dir/install.log"
fi
if ! sql -e 'SELECT 1' >/dev/null 2>&1; then
  nohup mariadbd --defaults-file="$dir/my.cnf" >/dev/null 2>&1 &
  for _ in $(seq 60); do sql -e 'SELECT 1' >/dev/null 2>&1 && break; sleep 1; done
fi
if [ "${1:-}" = --fresh ]; then sql -e 'DROP DATABASE IF EXISTS balancebase; DROP DATABASE IF EXISTS balance'; fi
sql < ZalvaRa.DatabaseLayer/schema/balancebase.sql
# the logins of Gateway.cs; DatabaseSupporter reads the database `balance` and mysql.proc
sql <<'EOF'
CREATE USER IF NOT EXISTS '<database user>'@'127.0.0.1' IDENTIFIED BY '<database password>';
CREATE USER IF NOT EXISTS 'ServiceUser1'@'127.0.0.1' IDENTIFIED BY '<service password>';
GRANT ALL ON balancebase.* TO '<database user>'@'127.0.0.1';
GRANT SELECT ON balance.* TO '<database user>'@'127.0.0.1';
GRANT SELECT ON mysql.proc TO '<database user>'@'127.0.0.1';
GRANT ALL ON balancebase.* TO 'ServiceUser1'@'127.0.0.1';
EOF
echo "MariaDB on 127.0.0.1:$port, data in $dir"
