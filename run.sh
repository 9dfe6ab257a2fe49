#!/usr/bin/env bash
# Starts the spreadsheet service stand-in on 127.0.0.1 (port $SHEET_SERVICE_PORT, default 8090),
# then the game, which reads its commands from standard input.
set -e
cd "$(dirname "$0")"
dotnet build --nologo -v q >/dev/null
port=${SHEET_SERVICE_PORT:-8090}
dotnet stubs/SheetService/bin/Debug/net10.0/SheetService.dll "$port" >/dev/null &
trap 'kill $!' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.1; done
dotnet example/bin/Debug/net10.0/Example.dll "http://127.0.0.1:$port"
