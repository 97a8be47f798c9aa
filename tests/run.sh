#!/bin/bash
# Builds every part in the solution and the tests, then runs the tests (xrun.sh); arguments go to the xunit console.
set -e
cd "$(dirname "$0")/.."
dotnet build Dranefen.sln -nologo -v q -clp:NoSummary
exec bash tests/xrun.sh "$@"
