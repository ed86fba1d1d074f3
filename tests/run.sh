#!/usr/bin/env bash
# Builds the whole solution and runs every test under mono, on a virtual screen when none is set.
# Usage (from the repository root): bash tests/run.sh
set -eu
cd "$(dirname "$0")/.."
dotnet build Zenvedex.slnx -c Debug -v q -nologo
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
export MONO_IOMAP=all
cmd=(mono "$runner" tests/Zenvedex.Tests/bin/Debug/net48/Zenvedex.Tests.dll -noshadow -parallel none "$@")
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then
    xvfb-run -a -s "-screen 0 1600x1000x24" "${cmd[@]}"
else
    "${cmd[@]}"
fi
