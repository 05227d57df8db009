#!/usr/bin/env bash
# Starts the realtime-database stand-in on 127.0.0.1 and then the phone stand-in pointed at it.
# The phone reads the finger's commands from standard input: tap N, type N TEXT, pick N, ok, menu, back, quit.
set -euo pipefail
cd "$(dirname "$0")"
port="${PORT:-5077}"
export XDG_DATA_HOME="${PHONE_DATA:-$HOME/.quavivia-phone}"
dotnet build stubs/Phone/Phone.csproj -v q -nologo -clp:"ErrorsOnly;NoSummary" >&2
dotnet build stubs/RealtimeDatabase/RealtimeDatabase.csproj -v q -nologo -clp:"ErrorsOnly;NoSummary" >&2
dotnet stubs/RealtimeDatabase/bin/Debug/net10.0/RealtimeDatabase.dll "$port" "${CONTENT:-stubs/RealtimeDatabase/content.json}" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
REALTIME_DATABASE_URL="http://127.0.0.1:$port/" dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
