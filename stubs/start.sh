#!/usr/bin/env bash
# Starts the replacement time server (stubs/TimeServer) and the Player (stubs/Player) together; the server stops with the Player.
set -e
cd "$(dirname "$0")/.."
export GARDEN_TIME_SERVER="${GARDEN_TIME_SERVER:-http://127.0.0.1:8642/}"
dotnet build stubs/Player/Player.csproj -nologo -v q
dotnet build stubs/TimeServer/TimeServer.csproj -nologo -v q
dotnet stubs/TimeServer/bin/Debug/net10.0/TimeServer.dll "$GARDEN_TIME_SERVER" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
dotnet stubs/Player/bin/Debug/net10.0/Player.dll
