#!/usr/bin/env bash
# Builds every project of the repository and runs all its tests.
set -euo pipefail
cd "$(dirname "$0")"
export ALSOFT_DRIVERS=null
projects=$(find . -name '*.csproj' -not -path '*/bin/*' -not -path '*/obj/*' | sort)
for project in $projects; do
  dotnet build "$project"
done
# net48 tests: dotnet test cannot run them on Linux; xunit's console runner under Mono can.
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  ConnectionHelper/ConnectionHelperTests/bin/Debug/net48/ConnectionHelperTests.dll -noshadow
for project in $(echo "$projects" | grep Tests | grep -v '^./ConnectionHelper/' || true); do
  xvfb-run -a -s "-screen 0 1280x720x24" dotnet test "$project" --no-build
done
