#!/usr/bin/env bash
# The print-preview site on 127.0.0.1:
#   bash site.sh install   installs what is missing (Debian packages, npm scripts) and builds bin/
#   bash site.sh start     install, then starts PostgreSQL (database created from db/schema.sql), fastcgi-mono-server4 and nginx
#   bash site.sh stop      stops them
#   bash site.sh test      install, start, then the tests under tests/
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=${RUN_DIR:-/tmp/nsprintpreview}      # the run's own folder: database cluster, logs, nginx files
PGBIN=/usr/lib/postgresql/15/bin
PGPORT=5544 FCGIPORT=9001 WEBPORT=8080  # PGPORT is also in web.config

install_all() {
    if ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null || [ ! -x $PGBIN/initdb ] ||
        ! /usr/bin/python3 -c 'import pytest, requests' 2>/dev/null; then
        apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-fastcgi-server4 nginx-light postgresql \
            curl python3-pytest python3-requests
    fi
    (cd "$ROOT" && { [ -d node_modules ] || npm ci --no-audit --no-fund; } && dotnet build -c Release -nologo -v q)
}

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -p "$RUN" -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
    [ -f "$RUN/fcgi.pid" ] && kill "$(cat "$RUN/fcgi.pid")" 2>/dev/null || true
    [ -f "$RUN/pg/postmaster.pid" ] && runuser -u postgres -- $PGBIN/pg_ctl -D "$RUN/pg" -m fast stop >/dev/null || true
    rm -f "$RUN/fcgi.pid"
}

start() {
    stop
    mkdir -p "$RUN" && chmod 755 "$RUN"
    if [ ! -d "$RUN/pg" ]; then
        install -d -o postgres "$RUN/pg"
        runuser -u postgres -- $PGBIN/initdb -D "$RUN/pg" -A trust -U postgres >/dev/null
        fresh=1
    fi
    runuser -u postgres -- $PGBIN/pg_ctl -D "$RUN/pg" -w -l "$RUN/pg/server.log" \
        -o "-h 127.0.0.1 -p $PGPORT -k $RUN/pg" start >/dev/null
    if [ -n "${fresh:-}" ]; then
        psql -h 127.0.0.1 -p $PGPORT -U postgres -q -c "CREATE DATABASE cas"
        psql -h 127.0.0.1 -p $PGPORT -U postgres -q -v ON_ERROR_STOP=1 -d cas -f "$ROOT/db/schema.sql"
    fi
    MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:$FCGIPORT \
        >"$RUN/fcgi.log" 2>&1 < /dev/null & echo $! > "$RUN/fcgi.pid"
    cat > "$RUN/nginx.conf" <<CONF
user root;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    include /etc/nginx/mime.types;
    access_log off;
    server {
        listen 127.0.0.1:$WEBPORT;
        root $ROOT;
        location ~ \.aspx(/|\$) {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGIPORT;
        }
    }
}
CONF
    nginx -p "$RUN" -c "$RUN/nginx.conf"
    # The first request compiles the page: wait for it.
    for _ in $(seq 60); do
        curl -sf -o /dev/null "http://127.0.0.1:$WEBPORT/NS/NSPrintPreview.aspx" && break
        sleep 2
    done
    echo "Site: http://127.0.0.1:$WEBPORT/NS/NSPrintPreview.aspx"
}

case "${1:-}" in
    install) install_all ;;
    start) install_all; start ;;
    stop) stop ;;
    test) install_all; start; cd "$ROOT" && /usr/bin/python3 -m pytest -q tests ;;
    *) echo "usage: bash site.sh install|start|stop|test" >&2; exit 2 ;;
esac
