#!/bin/bash
# Starts the site on http://127.0.0.1:$PORT/ from a scratch copy ($SCRATCH) of the web root and of
# the stand-in registry, installed through the installutil stand-in with AUTHUSER, AUTHPASS,
# ADMINUSER, ADMINPASS and FILTERING from the environment, and served by fastcgi-mono-server4
# (on $FASTCGI_PORT) behind nginx. Ctrl-C stops both and every placeholder service process.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-$((PORT + 1))}
SCRATCH=${SCRATCH:-$(mktemp -d)}
export MONO_IOMAP=all MONO_REGISTRY_PATH=$SCRATCH/registry
rm -rf "$SCRATCH/www" "$MONO_REGISTRY_PATH"
mkdir -p "$SCRATCH"
cp -r pdnet "$SCRATCH/www"
cp -r stubs/TSWeb "$SCRATCH/www/TSWeb"
cp -r stubs/registry "$MONO_REGISTRY_PATH"
args=()
for name in AUTHUSER AUTHPASS ADMINUSER ADMINPASS FILTERING; do
	[ -z "${!name+set}" ] || args+=("/$name=${!name}")
done
mono stubs/installutil/bin/installutil.exe "${args[@]}" "$SCRATCH/www/bin/InstallerLibrary.dll"
sed -e "s|@PORT@|$PORT|; s|@FASTCGI_PORT@|$FASTCGI_PORT|; s|@SCRATCH@|$SCRATCH|g" nginx.conf > "$SCRATCH/nginx.conf"
trap 'trap "" INT TERM EXIT; kill 0; wait' INT TERM EXIT
fastcgi-mono-server4 /applications=/:"$SCRATCH/www" /socket=tcp:127.0.0.1:$FASTCGI_PORT >"$SCRATCH/fastcgi.log" 2>&1 &
nginx -p "$SCRATCH" -c "$SCRATCH/nginx.conf" &
echo "The panel is at http://127.0.0.1:$PORT/ (logs in $SCRATCH); Ctrl-C stops it."
wait
