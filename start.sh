#!/usr/bin/env bash
# Starts the site on 127.0.0.1:$PORT (default 8080): fastcgi-mono-server4 serving src/ on
# 127.0.0.1:$FCGI_PORT (default 9000) behind nginx. Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN="$PWD/logs/run-$PORT"
mkdir -p "$RUN"
sed -e "s#@RUN@#$RUN#g" -e "s#@PORT@#$PORT#g" -e "s#@FCGI_PORT@#$FCGI_PORT#g" -e "s#@ROOT@#$PWD/src#g" nginx.conf > "$RUN/nginx.conf"
fastcgi-mono-server4 /socket=tcp:127.0.0.1:$FCGI_PORT /applications=/:"$PWD/src" > "$RUN/fastcgi.log" 2>&1 &
echo "Order entry: http://127.0.0.1:$PORT/OrderEntry.aspx"
nginx -c "$RUN/nginx.conf"
