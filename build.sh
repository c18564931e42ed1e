#!/usr/bin/env bash
# Builds every project of ZalsaNia.sln; with "test", also runs every test assembly under Mono and Xvfb.
#   ./build.sh          build
#   ./build.sh test     build, then run tests/*/ with xunit.console (net48) under mono; prints "N passed, N failed"
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
for mk in stubs/*/Makefile; do [ -f "$mk" ] && make -s -C "$(dirname "$mk")"; done
dotnet build ZalsaNia.sln -nologo -v:q -clp:NoSummary -c Release
[ "$1" = "test" ] || exit 0

runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')xunit.runner.console/2.9.3/tools/net472" -name xunit.console.exe | head -n 1)
mkdir -p out/test-results
passed=0; failed=0; status=0
for proj in tests/*/*.csproj; do
	name=$(basename "$proj" .csproj)
	dll=$(dirname "$proj")/bin/Release/$name.dll
	xml=out/test-results/$name.xml
	rm -f "$xml"
	xvfb-run -a mono "$runner" "$dll" -xml "$xml" -noshadow -parallel none || status=1
	if [ -f "$xml" ]; then
		p=$(grep -o '<assembly [^>]*' "$xml" | sed -n 's/.* passed="\([0-9]*\)".*/\1/p')
		f=$(grep -o '<assembly [^>]*' "$xml" | sed -n 's/.* failed="\([0-9]*\)".*/\1/p')
		passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
	else
		status=1
	fi
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && exit $status || exit 1
