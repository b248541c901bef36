#!/usr/bin/env bash
# Builds the game, the stand-ins and the tests, then runs the tests under Mono in a virtual
# X display (the tests drive the real MainScreen window).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests -v q -nologo
runner=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Debug/net48/52Pickup.Tests.dll -parallel none -noshadow
