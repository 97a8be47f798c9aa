#!/bin/bash
# Builds every part in the solution and the tests, then runs the tests with xunit's net48 console under Mono/Xvfb.
# Extra arguments go to the xunit console (e.g. -class Dranefen.Tests.ConfigurationTests).
set -e
cd "$(dirname "$0")/.."
dotnet build Dranefen.sln -nologo -v q -clp:NoSummary
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')" -path '*xunit.runner.console/2.9.3/tools/net48/xunit.console.exe' | head -1)
export MONO_IOMAP=all
cd tests/bin/Debug/net48
exec xvfb-run -a mono "$runner" Dranefen.Tests.dll -noshadow -parallel none "$@"
