#!/usr/bin/env bash
# Builds the site, the stand-in and the tests, starts the site (./start.sh), runs the tests against
# it over HTTP, stops what it started (./stop.sh) and exits with the tests' result.
cd "$(dirname "$0")"
trap ./stop.sh EXIT
./start.sh || exit 1
dotnet test tests/SiteTests.csproj -nologo 2>&1 | tee .run/test.log
rc=${PIPESTATUS[0]}
# the plain closing line: N passed, N failed
sed -nE 's/.*Failed: *([0-9]+), Passed: *([0-9]+).*/\2 passed, \1 failed/p' .run/test.log | tail -1
exit $rc
