#!/bin/bash
# Builds the site and starts it at http://localhost:PORT/ (default 8080) with its stand-ins:
#   ./start.sh [PORT]     build, create site/data/site.db when missing, start everything in the background
#   ./start.sh stop       stop what it started
# SITE=<folder> serves a copy of site/ instead (the test command uses this).
set -e
cd "$(dirname "$0")"
ROOT=$PWD
SITE=${SITE:-$ROOT/site}
RUN=${RUN:-$ROOT/.run}
stop() {
    for f in "$RUN"/*.pid; do [ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null || true; rm -f "$f"; done
    return 0
}
if [ "$1" = stop ]; then stop; exit 0; fi
PORT=${1:-8080}
FCGI=$((PORT + 1000))
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" "$SITE/web.config"; }
stop
mkdir -p "$RUN/nginx" "$RUN/mail"
dotnet build Web.csproj -nologo -v q
if [ "$SITE" != "$ROOT/site" ]; then
    tar -C site --exclude=./data/site.db --exclude=./data/search --exclude=./data/log --exclude=./html --exclude=./upload --exclude="./template/html/*.aspx" -cf - . | tar -C "$SITE" -xf -
    sed -i -e "s/\"SmtpPort\" value=\"[0-9]*/\"SmtpPort\" value=\"$((PORT + 2))/" -e "s/\"Pop3Port\" value=\"[0-9]*/\"Pop3Port\" value=\"$((PORT + 3))/" \
        -e "s/127.0.0.1:[0-9]*\/translate/127.0.0.1:$((PORT + 4))\/translate/" "$SITE/web.config"
fi
if [ ! -f "$SITE/data/site.db" ]; then
    python3 -c "import sqlite3,sys; sqlite3.connect(sys.argv[1]).executescript(open(sys.argv[2],encoding='utf-8').read())" "$SITE/data/site.db" site/data/schema.sql
fi
python3 stubs/mailserver.py --smtp "$(setting SmtpPort)" --pop3 "$(setting Pop3Port)" --dir "$RUN/mail" \
    --user "$(setting MailUser)" --password "$(setting MailPassword)" > "$RUN/mail.log" 2>&1 &
echo $! > "$RUN/mail.pid"
python3 stubs/translate.py "$(setting TranslateUrl | sed 's/.*:\([0-9]*\)\/.*/\1/')" > "$RUN/translate.log" 2>&1 &
echo $! > "$RUN/translate.pid"
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI > "$RUN/mono.log" 2>&1 &
echo $! > "$RUN/mono.pid"
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 256; }
http {
    access_log off;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI;
        }
    }
}
CONF
nginx -c "$RUN/nginx.conf" > "$RUN/nginx.log" 2>&1 &
echo $! > "$RUN/nginx.pid"
for i in $(seq 1 120); do
    if curl -s -o /dev/null -w "%{http_code}" "http://localhost:$PORT/admin/initial.aspx" | grep -q "200\|302"; then
        echo "Site at http://localhost:$PORT/"
        exit 0
    fi
    sleep 1
done
echo "The site did not answer; see $RUN/mono.log" >&2
exit 1
