#!/bin/bash
# Runs the already built tests with xunit's net48 console under Mono/Xvfb; arguments go to the console.
cd "$(dirname "$0")/bin/Debug/net48" || exit 1
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')" -path '*xunit.runner.console/2.9.3/tools/net48/xunit.console.exe' | head -1)
MONO_IOMAP=all exec timeout -k 10 45m xvfb-run -a mono "$runner" Dranefen.Tests.dll -noshadow -parallel none "$@"
