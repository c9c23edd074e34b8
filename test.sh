#!/usr/bin/env bash
# Builds the whole solution and runs every test under mono.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all MONO_URI_DOTNETRELATIVEORABSOLUTE=true
dotnet build Quarizo.sln -c Release -nologo -v q
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
set +e
log=$(mktemp)
mono "$runner" tests/Quarizo.Tests/bin/Release/net48/Quarizo.Tests.dll -parallel none -noshadow | tee "$log"
rc=${PIPESTATUS[0]}
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' "$log" | tail -1 |
    awk -F'[:,] *' '{ print $2 - $6 - $4 " passed, " $6 + $4 " failed" }'
exit $rc
