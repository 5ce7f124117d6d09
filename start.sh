#!/usr/bin/env bash
# Starts the car web application on 127.0.0.1: the SQL Server stand-in (stubs/SqlServer),
# fastcgi-mono-server4 and nginx. Settings in start.conf. `./start.sh stop` stops them.
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
source "$ROOT/start.conf"
mkdir -p "$RUN_DIR/data" "$RUN_DIR/nginx"

stop() {
  for p in nginx fastcgi sqlserver; do
    if [ -f "$RUN_DIR/$p.pid" ]; then
      kill "$(cat "$RUN_DIR/$p.pid")" 2>/dev/null || true
      rm -f "$RUN_DIR/$p.pid"
    fi
  done
}

wait_port() {
  for _ in $(seq 1 100); do
    (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    sleep 0.3
  done
  echo "port $1 did not open" >&2; return 1
}

if [ "$1" = "stop" ]; then stop; echo "stopped"; exit 0; fi
stop

SQLDLL="$ROOT/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll"
CARDLL="$ROOT/001_Car/site/bin/Car.dll"
if [ ! -f "$CARDLL" ] || [ -n "$(find "$ROOT/001_Car/src" "$ROOT/stubs/DayPilot" -newer "$CARDLL" -name '*.cs*' -print -quit)" ]; then
  dotnet build "$ROOT/001_Car/Car.csproj" -v q -nologo
fi
if [ ! -f "$SQLDLL" ] || [ -n "$(find "$ROOT/stubs/SqlServer" -newer "$SQLDLL" -name '*.cs*' -print -quit)" ]; then
  dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -v q -nologo
fi
if [ ! -d "$SITE_DIR/bin" ]; then cp -r "$ROOT/001_Car/site/bin" "$SITE_DIR/bin"; fi

dotnet "$SQLDLL" --port "$SQL_PORT" --password "$SQL_PASSWORD" --data "$RUN_DIR/data" \
  > "$RUN_DIR/sqlserver.log" 2>&1 &
echo $! > "$RUN_DIR/sqlserver.pid"

fastcgi-mono-server4 /applications=/:"$SITE_DIR" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
  > "$RUN_DIR/fastcgi.log" 2>&1 &
echo $! > "$RUN_DIR/fastcgi.pid"

cat > "$RUN_DIR/nginx.conf" <<CONF
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/nginx/error.log;
events {}
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $RUN_DIR/nginx/body;
  proxy_temp_path $RUN_DIR/nginx/proxy;
  fastcgi_temp_path $RUN_DIR/nginx/fastcgi;
  uwsgi_temp_path $RUN_DIR/nginx/uwsgi;
  scgi_temp_path $RUN_DIR/nginx/scgi;
  # Mono drops a request that comes while the application restarts after a change to web.config
  # (no answer, or an empty one): nginx sends it again, to the same server listed twice.
  upstream mono {
    server 127.0.0.1:$FCGI_PORT max_fails=0;
    server 127.0.0.1:$FCGI_PORT max_fails=0;
  }
  server {
    listen 127.0.0.1:$HTTP_PORT;
    charset utf-8;
    root $SITE_DIR;
    location / {
      fastcgi_pass mono;
      fastcgi_read_timeout 5s;
      fastcgi_next_upstream error timeout invalid_header non_idempotent;
      include /etc/nginx/fastcgi_params;
      fastcgi_param HTTP_HOST \$http_host;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
wait_port "$SQL_PORT"
wait_port "$FCGI_PORT"
nginx -c "$RUN_DIR/nginx.conf"
echo "Car application: http://127.0.0.1:$HTTP_PORT/  (first run: http://127.0.0.1:$HTTP_PORT/install/default.aspx)"
