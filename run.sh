#!/bin/bash
# ./run.sh start: serves the site on http://127.0.0.1:8088/ until stopped.
# ./run.sh test:  serves it as configured (8088) and from a copy with MENU_TYPE 0 and the switches flipped (8089),
#                 runs the tests in tests/, and stops what it started.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/.run
MODE=${1:-start}

install() {
    if ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null || ! command -v mariadbd >/dev/null \
        || ! command -v mcs >/dev/null; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel mono-fastcgi-server4 nginx mariadb-server >/dev/null
    fi
}

start_database() {
    service mariadb start >/dev/null
    mariadb -uroot <<'SQL'
CREATE USER IF NOT EXISTS 'inetnet'@'127.0.0.1' IDENTIFIED BY 'inetnet';
CREATE USER IF NOT EXISTS 'inetnet'@'localhost' IDENTIFIED BY 'inetnet';
SQL
    mariadb -uroot < db/inetnet.sql
    mariadb -uroot < stubs/other_systems.sql
    for db in inetnet odin_om dpgateway webadmin; do
        mariadb -uroot -e "GRANT ALL ON $db.* TO 'inetnet'@'127.0.0.1'; GRANT ALL ON $db.* TO 'inetnet'@'localhost';"
    done
}

# start_site DIR FASTCGI_PORT: the ASP.NET application in DIR, served over FastCGI on 127.0.0.1:FASTCGI_PORT.
start_site() {
    fastcgi-mono-server4 /applications=/:"$1" /socket=tcp:127.0.0.1:"$2" >"$RUN/fastcgi-$2.log" 2>&1 &
    echo $! >"$RUN/fastcgi-$2.pid"
}

stop_site() {
    kill "$(cat "$RUN/fastcgi-$1.pid")" 2>/dev/null || true
    while ss -ltn | grep -q "127.0.0.1:$1 "; do sleep 0.2; done
}

# wait_site PORT: until the site answers, its markup compiled.
wait_site() {
    for _ in $(seq 120); do
        curl -sf -o /dev/null "http://127.0.0.1:$1/SessionExpire.aspx" && return 0
        sleep 1
    done
    echo "the site on port $1 did not start" >&2
    return 1
}

# start_nginx PORT:FASTCGI_PORT:DIR ...
start_nginx() {
    {
        echo "pid $RUN/nginx.pid; error_log $RUN/nginx-error.log; events {}"
        echo "http { access_log off; include /etc/nginx/mime.types;"
        for site in "$@"; do
            IFS=: read -r port fastcgi dir <<<"$site"
            cat <<CONF
  server {
    listen 127.0.0.1:$port;
    root $dir;
    location = / { rewrite ^ /Default.aspx last; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$fastcgi;
    }
  }
CONF
        done
        echo "}"
    } >"$RUN/nginx.conf"
    nginx -c "$RUN/nginx.conf"
}

stop_all() {
    [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
    for pid in "$RUN"/fastcgi-*.pid; do [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null || true; done
    service mariadb stop >/dev/null 2>&1 || true
}

install
rm -rf "$RUN" && mkdir -p "$RUN"
start_database
dotnet build src/iNetNet.csproj -nologo -v quiet
trap stop_all EXIT

if [ "$MODE" = start ]; then
    start_site "$ROOT/src" 9000
    start_nginx "8088:9000:$ROOT/src"
    wait_site 8088
    echo "Serving http://127.0.0.1:8088/ (sign in at /SignIn.axd?UserId=1001&GroupId=1); Ctrl-C stops."
    wait
elif [ "$MODE" = test ]; then
    # The second site: MENU_TYPE 0, the ON/OFF switches flipped (the licence switch stays OFF), bonds off,
    # one dynamic SSO link, no allowed DP banks.
    cp -r src "$RUN/site2"
    sed -i -e 's/"MENU_TYPE" value="1"/"MENU_TYPE" value="0"/' \
        -e '/LICENSING_BACKOFFICE_STATUS/!{s/value="ON"/value="%OFF%"/;s/value="OFF"/value="ON"/;s/%OFF%/OFF/}' \
        -e 's/"BOND_ACTIVE_STATUS" value="true"/"BOND_ACTIVE_STATUS" value="false"/' \
        -e 's/"NO_OF_DYNAMIC_SSOLINKS" value="2"/"NO_OF_DYNAMIC_SSOLINKS" value="1"/' \
        -e 's/"DP_ALLOWEDBANKS" value="[^"]*"/"DP_ALLOWEDBANKS" value=""/' "$RUN/site2/Web.config"
    start_site "$ROOT/src" 9000
    start_site "$RUN/site2" 9001
    start_nginx "8088:9000:$ROOT/src" "8089:9001:$RUN/site2"
    wait_site 8088
    wait_site 8089
    export SITE1_URL=http://127.0.0.1:8088 SITE1_DIR=$ROOT/src SITE2_URL=http://127.0.0.1:8089 SITE2_DIR=$RUN/site2
    dotnet build tests -nologo -v quiet
    dotnet test tests --no-build --filter "Category!=Restart"
    # The second site again, from an empty menu cache, with DISPLAY_MAPPED_DP_BANK and second-level auth ON and
    # still no allowed DP banks.
    stop_site 9001
    sed -i -e 's/"DISPLAY_MAPPED_DP_BANK" value="OFF"/"DISPLAY_MAPPED_DP_BANK" value="ON"/' \
        -e 's/"CONST_SECONDLEVEL_AUTH_STATUS" value="OFF"/"CONST_SECONDLEVEL_AUTH_STATUS" value="ON"/' "$RUN/site2/Web.config"
    start_site "$RUN/site2" 9001
    wait_site 8089
    STOP_DATABASE="service mariadb stop" START_DATABASE="service mariadb start" \
        dotnet test tests --no-build --filter "Category=Restart&FullyQualifiedName~ExpiredMenu"
    dotnet test tests --no-build --filter "Category=Restart&FullyQualifiedName!~ExpiredMenu"
else
    echo "usage: ./run.sh start|test" >&2
    exit 2
fi
