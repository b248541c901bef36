#!/usr/bin/env bash
# Builds the game, the stand-ins and the tests, then runs the tests under Mono in a virtual
# X display (the tests drive the real MainScreen window).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests -v q -nologo
runner=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
log=$(mktemp)
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Debug/net48/52Pickup.Tests.dll -parallel none -noshadow | tee "$log"
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" |
	while read -r total errors failed skipped; do
		echo "tests: $((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
	done
