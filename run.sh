#!/usr/bin/env bash
# ./run.sh start: serves the site on http://127.0.0.1:8080/ until stopped (Ctrl-C).
# ./run.sh test: builds, serves the site on a fresh database, runs the tests, stops it again.
set -e
cd "$(dirname "$0")"
root=$PWD
tmp=/tmp/cmsbeta5-web
export MONO_IOMAP=all

database() {  # role cms and database $1 made when missing
  sql() { runuser -u postgres -- psql -qtAc "$1"; }
  [ "$(sql "select 1 from pg_roles where rolname='cms'")" = 1 ] || sql "create role cms login password 'cms'"
  [ "$(sql "select 1 from pg_database where datname='$1'")" = 1 ] || sql "create database $1 owner cms"
}

serve() {  # fastcgi-mono-server4 behind nginx, in the background
  mkdir -p "$tmp"
  cat > "$tmp/nginx.conf" <<CONF
daemon off; pid $tmp/nginx.pid; error_log $tmp/error.log;
events {}
http {
  access_log off; client_max_body_size 50m;
  client_body_temp_path $tmp/body; fastcgi_temp_path $tmp/fastcgi; proxy_temp_path $tmp/proxy;
  uwsgi_temp_path $tmp/uwsgi; scgi_temp_path $tmp/scgi;
  server {
    listen 127.0.0.1:8080; root $root/src;
    location / {
      fastcgi_pass 127.0.0.1:9000; include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_param PATH_INFO "";
    }
  }
}
CONF
  fastcgi-mono-server4 --applications=/:"$root/src" --socket=tcp:127.0.0.1:9000 > "$tmp/mono.log" 2>&1 &
  nginx -p "$tmp" -c "$tmp/nginx.conf" &
  trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
  for i in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8080/ && return 0
    sleep 2
  done
  echo "the site did not start; see $tmp/mono.log" >&2
  return 1
}

dotnet build src/cmsbeta5.csproj -nologo -v q
pg_ctlcluster 15 main start 2>/dev/null || true
case "$1" in
  start)
    database cmsbeta5
    serve
    echo "serving http://127.0.0.1:8080/"
    wait ;;
  test)
    runuser -u postgres -- dropdb --if-exists cmsbeta5_test 2>/dev/null || true
    database cmsbeta5_test
    export CMS_DB="Host=127.0.0.1;Port=5432;Database=cmsbeta5_test;Username=cms;Password=cms"
    serve
    dotnet test tests/tests.csproj -nologo --logger "trx;LogFileName=results.trx" --results-directory "$tmp/results" ;;
  *) echo "usage: ./run.sh start|test" >&2; exit 2 ;;
esac
