#!/usr/bin/env bash
# Builds and starts the site on 127.0.0.1: PostgreSQL, the SQL Server stand-in (stubs/, fresh
# database with db/schema.sql and db/sample.sql), fastcgi-mono-server4 and nginx. The process ids
# go to .run/pids; ./stop.sh ends them.
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD run=$PWD/.run
site_port=8080 fastcgi_port=9001 pg_port=5433
tds_port=14330 # as in src/web.config
[ -f "$run/pids" ] && ./stop.sh
mkdir -p "$run"
dotnet build src/restaurant.csproj -nologo -v q -clp:ErrorsOnly
dotnet build stubs/SqlServerStandIn.csproj -nologo -v q -clp:ErrorsOnly -o "$run/standin"

wait_for() { for _ in $(seq 120); do eval "$1" >/dev/null 2>&1 && return; sleep 0.5; done; echo "not started: $2" >&2; exit 1; }

pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
# the database and nginx's temporary files go where the postgres and nginx users can reach them
tmp=$(mktemp -d /tmp/restaurant.XXXXXX)
echo "$tmp" > "$run/tmp"
chmod 755 "$tmp"
pgdata=$tmp/pg
mkdir -m 700 "$pgdata" && chown postgres: "$pgdata"
mkdir -m 777 "$tmp/nginx"
setpriv --reuid=postgres --regid=postgres --init-groups "$pgbin/initdb" -D "$pgdata" -A trust -U postgres >/dev/null
setpriv --reuid=postgres --regid=postgres --init-groups "$pgbin/postgres" -D "$pgdata" -p $pg_port -k "$pgdata" \
  -c listen_addresses=127.0.0.1 > "$run/postgres.log" 2>&1 &
echo $! >> "$run/pids"
wait_for "$pgbin/pg_isready -q -h 127.0.0.1 -p $pg_port" PostgreSQL

dotnet "$run/standin/SqlServerStandIn.dll" $tds_port "Host=127.0.0.1;Port=$pg_port;Username=postgres;Database=postgres" db \
  > "$run/standin.log" 2>&1 &
echo $! >> "$run/pids"
wait_for "grep -q listening '$run/standin.log'" "SQL Server stand-in (see .run/standin.log)"

fastcgi-mono-server4 /applications=/:"$root/src/" /socket=tcp:127.0.0.1:$fastcgi_port > "$run/fastcgi.log" 2>&1 &
echo $! >> "$run/pids"

cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $tmp/nginx/body;
  fastcgi_temp_path $tmp/nginx/fastcgi;
  proxy_temp_path $tmp/nginx/proxy;
  uwsgi_temp_path $tmp/nginx/uwsgi;
  scgi_temp_path $tmp/nginx/scgi;
  server {
    listen 127.0.0.1:$site_port;
    root $root/src;
    location / {
      fastcgi_pass 127.0.0.1:$fastcgi_port;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
nginx -c "$run/nginx.conf" -p "$run" -g 'daemon off;' &
echo $! >> "$run/pids"
wait_for "curl -sf -o /dev/null http://127.0.0.1:$site_port/login.aspx" "the site (see .run/fastcgi.log)"

echo "Site: http://127.0.0.1:$site_port/login.aspx"
echo "Sign in as gulberg / gulberg123 (branch Gulberg) or johar / johar123 (branch Johar Town)."
