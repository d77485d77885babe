#!/usr/bin/env bash
# Starts the service: Debian's mono-fastcgi-server4 (ASP.NET host) behind nginx, both on 127.0.0.1.
# The service is served at http://127.0.0.1:$PORT/wsecvmax.asmx, the outside-service stand-ins at /stubs/.
# Builds both web applications first and creates the database from database/schema.sql when it is missing.
# `./start.sh test` starts them in the background, runs the tests against them and stops them.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${PORT:-8080}
# a SOAP call with a header, which the service looks up in the database
probe() {
  curl -sf -o /dev/null -m 300 -H 'Content-Type: text/xml; charset=utf-8' -H 'SOAPAction: "http://tempuri.org/GetSoliciacaoByID"' \
    --data '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Header><SoapHeaderHelp xmlns="http://tempuri.org/"><client_token>-</client_token></SoapHeaderHelp></soap:Header><soap:Body><GetSoliciacaoByID xmlns="http://tempuri.org/"><solicitacaoAcesso_id>0</solicitacaoAcesso_id></GetSoliciacaoByID></soap:Body></soap:Envelope>' \
    "http://127.0.0.1:$PORT/wsecvmax.asmx"
}
if [ "${1:-}" = test ]; then
  PORT=$PORT setsid "$0" > "${TMPDIR:-/tmp}/wsecvmax-host-$PORT.log" 2>&1 &
  HOST=$!
  trap 'kill -- -$HOST 2>/dev/null || true' EXIT
  until probe; do
    kill -0 $HOST 2>/dev/null || exit 1; sleep 2
  done
  for standin in stubs/web/*.as[hm]x; do   # the stand-ins compile at their first request
    curl -s -o /dev/null -m 300 "http://127.0.0.1:$PORT/stubs/$(basename "$standin")" || true
  done
  dotnet test tests/wsecvmax.Tests.csproj
  exit
fi
FCGI_PORT=${FCGI_PORT:-$((PORT + 1000))}
RUN=$ROOT/run
mkdir -p "$RUN/tmp" 001_CYTELIX/src/App_Data
# the face detector's cascade, from Debian's opencv-data, where the biometrics read it (ClsUtil.PATHCONFIG)
ln -sf /usr/share/opencv4/haarcascades/haarcascade_frontalface_default.xml 001_CYTELIX/src/config/
dotnet build -v q -nologo wsecvmax.csproj
dotnet build -v q -nologo stubs/web/stubs.csproj
cat > "$RUN/nginx.conf" <<CONF
daemon off;
user $(id -un) $(id -gn);
pid $RUN/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/tmp/body; fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy; uwsgi_temp_path $RUN/tmp/uwsgi; scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 200m;
  fastcgi_read_timeout 300s;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT/001_CYTELIX/src;
    location /stubs/ {
      alias $ROOT/stubs/web/;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$request_filename;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
(cd 001_CYTELIX/src && exec fastcgi-mono-server4 --applications=/:"$ROOT/001_CYTELIX/src",/stubs:"$ROOT/stubs/web" --socket=tcp:127.0.0.1:$FCGI_PORT) &
FCGI=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" &
NGINX=$!
trap 'kill $FCGI $NGINX 2>/dev/null' EXIT INT TERM
# first request: compiles the application and opens the database (created from the schema when missing)
until probe; do sleep 2; done
wait
