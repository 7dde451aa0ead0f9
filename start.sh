#!/bin/sh
# Builds the site and serves it on 127.0.0.1:$PORT (8080 by default) in the foreground:
# fastcgi-mono-server4 runs the application, nginx passes each request on to it.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SITE=$PWD/src
RUN=$PWD/run
dotnet build src -nologo -v q
mkdir -p "$SITE/image" "$RUN"
[ -f "$SITE/App_Data/Database1.sqlite" ] || sqlite3 "$SITE/App_Data/Database1.sqlite" < "$SITE/App_Data/Database1.sql"
cat > "$RUN/nginx.conf" <<END
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
  access_log off;
  client_max_body_size 10m;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_index Home;
      fastcgi_pass 127.0.0.1:$((PORT + 1));
    }
  }
}
END
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$((PORT + 1)) &
trap 'kill $! 2>/dev/null' EXIT INT TERM
nginx -c "$RUN/nginx.conf" -p "$RUN"
