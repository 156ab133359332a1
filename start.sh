#!/bin/sh
# Makes the SQLite database from the SQL files when it is not there yet, and serves src/ with
# fastcgi-mono-server4 behind nginx on 127.0.0.1:PORT (default 8080). Build first (dotnet build
# src). Stop: kill $(cat run/*.pid)
set -e
cd "$(dirname "$0")"
PORT=${1:-8080}
ROOT=$(pwd)
mkdir -p src/App_Data run/tmp
[ -f run/nginx.pid ] && kill $(cat run/*.pid) 2>/dev/null || true
[ -f src/App_Data/UID02216A.db ] || cat stubs/Framework.sql src/UID02216A.sql | sqlite3 src/App_Data/UID02216A.db
cat > run/nginx.conf <<CONF
daemon off;
pid $ROOT/run/nginx.pid;
error_log $ROOT/run/nginx.log;
events {}
http {
  access_log off;
  client_body_temp_path $ROOT/run/tmp; fastcgi_temp_path $ROOT/run/tmp;
  proxy_temp_path $ROOT/run/tmp; uwsgi_temp_path $ROOT/run/tmp; scgi_temp_path $ROOT/run/tmp;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$((PORT + 1));
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:$ROOT/src /socket=tcp:127.0.0.1:$((PORT + 1)) > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid
nginx -p $ROOT/run -c $ROOT/run/nginx.conf &
echo "http://127.0.0.1:$PORT/UID02216A.aspx?ZZLiveBlock=DEMO"
