#!/usr/bin/env bash
# Builds the add-in, its stand-ins and tests, and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests -v q -nologo
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/SQLQueryKeeper.Tests.dll -parallel none
