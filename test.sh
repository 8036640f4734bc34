#!/usr/bin/env bash
# Builds every project and runs the tests on the 32-bit Mono, under Xvfb for WinForms.
# Ends with the plain line "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Suite.slnx -nologo -v q
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48)
export MONO_IOMAP=all
set +e
xvfb-run -a /opt/mono32/bin/mono "$runner/xunit.console.x86.exe" tests/bin/Tests.dll -noshadow -parallel none | tee /tmp/xunit.$$.log
rc=${PIPESTATUS[0]}
set -e
line=$(grep -E '=== TEST EXECUTION SUMMARY ===' -A3 /tmp/xunit.$$.log | grep -E 'Total: ' | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$line"); errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$line")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$line"); skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$line")
rm -f /tmp/xunit.$$.log
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $rc
