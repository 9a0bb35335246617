#!/usr/bin/env bash
# Builds and starts the site on http://127.0.0.1:8080/Site/index.aspx with the LosaGame database stand-in;
# stays in the foreground and stops all it started when it ends.
set -e
cd "$(dirname "$0")"
dotnet build src/MIMEBEX.csproj -nologo -v q
dotnet build stubs/LosaGame -nologo -v q
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
dotnet stubs/LosaGame/bin/Debug/net10.0/LosaGame.dll &
fastcgi-mono-server4 --applications=/:"$PWD/src" --socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c nginx.conf -e stderr -g 'daemon off;' &
wait -n
