#!/usr/bin/env bash
# Builds the program into site/bin and serves the site on http://127.0.0.1:$PORT/ (default 8080):
# nginx on that port in front of fastcgi-mono-server4 on PORT+1, both bound to 127.0.0.1.
# The databases are read from $RPT_DB_DIR (default site/db). Stops both on TERM or Ctrl-C.
set -euo pipefail
site=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8080}
run=$(mktemp -d /tmp/rpt-site.XXXXXX)
dotnet build "$site/../src/rpt.csproj" -o "$site/bin" -nologo -v q
mkdir -p "$run/tmp"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events { }
http {
  access_log off;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  uwsgi_temp_path $run/tmp/uwsgi;
  scgi_temp_path $run/tmp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location / {
      index Default.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_index Default.aspx;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
  }
}
CONF
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((port + 1)) /printlog=False &
mono_pid=$!
nginx -c "$run/nginx.conf" &
nginx_pid=$!
trap 'kill $nginx_pid $mono_pid 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' TERM INT
echo "rpt: http://127.0.0.1:$port/Default.aspx"
wait
