#!/usr/bin/env bash
# Starts the game: the server stand-in (map server and game server) on this machine, then the host, which reads
# typed commands from standard input. The server stops when the host ends.
set -e
cd "$(dirname "$0")"
dotnet build -v q -nologo host >/dev/null
dotnet build -v q -nologo stubs/Server >/dev/null
url="${SERVER_URL:-http://127.0.0.1:8089}"
SERVER_URL="$url" dotnet stubs/Server/bin/Debug/net10.0/Server.dll >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do curl -sf "$url/maptest/matchearth_new/version.txt" >/dev/null && break; sleep 0.2; done
dotnet host/bin/Debug/net10.0/Host.dll
