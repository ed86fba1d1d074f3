#!/usr/bin/env bash
# Starts the Release Manager as its users run it, on this Debian machine (as root):
# builds it, sets up the client database and its ODBC data source where they are not set up yet,
# starts the release server stand-in beside it (stubs/ReleaseServer, port 8731) and runs the
# program under mono. The stand-in stops when the program closes.
# Usage (from the repository root): bash start-release-manager.sh
set -eu
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1 MONO_IOMAP=all

need=()
command -v mono >/dev/null || need+=(mono-complete)
for package in postgresql unixodbc odbc-postgresql; do
    dpkg-query -W -f='${Status}' "$package" 2>/dev/null | grep -q "ok installed" || need+=("$package")
done
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq && apt-get install -y -qq "${need[@]}" >/dev/null
fi
bash 006_Zenvedex/database/setup-client-database.sh stubs/ReleaseServer/data/clients.sql

dotnet build 006_Zenvedex/ReleaseManager.csproj -v q -nologo
dotnet build stubs/ReleaseServer/ReleaseServer.csproj -v q -nologo

server=
if ! (exec 3<>/dev/tcp/127.0.0.1/8731) 2>/dev/null; then
    mono stubs/ReleaseServer/bin/Debug/net48/ReleaseServer.exe 8731 &
    server=$!
    trap 'kill $server 2>/dev/null' EXIT
fi
cd 006_Zenvedex/bin/Debug/net48
mono ReleaseManager.exe
