#!/usr/bin/env bash
# Builds the whole solution into bin/ and runs every test under Mono and Xvfb.
# The xunit console runner is copied into bin/ so that Application.StartupPath is bin/,
# as it is for the programs themselves. The tests run in the runner's own domain: unloading a test domain
# sometimes hangs Mono (its timer thread is aborted mid-sort).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v q -clp:ErrorsOnly
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472"
cp "$runner"/* bin/
xvfb-run -a mono bin/xunit.console.exe bin/Security.Tests.dll -noshadow -parallel none -appdomains denied "$@"
