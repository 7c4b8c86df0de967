#!/usr/bin/env bash
# Builds everything and runs every test class under Mono, each in its own process and its own
# scratch folder (the program binds fixed ports and keeps its state in files), so no test changes
# a tracked file. Exits non-zero on any failure.
set -u
cd "$(dirname "$0")"
dotnet build tests/TCPListener.Tests -c Release -nologo -v q || exit 1
dll="$PWD/tests/TCPListener.Tests/bin/Release/net48/TCPListener.Tests.dll"
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net48*' | head -n 1)
passed=0; failed=0
for class in ${*:-$(grep -ho 'public class [A-Za-z]*Tests\b' tests/TCPListener.Tests/*.cs | awk '{print $3}')}; do
  scratch=$(mktemp -d)
  mkdir -p "$scratch/C:" && cp -r ProgramData "$scratch/C:/"
  out=$(cd "$scratch" && MONO_IOMAP=all mono "$runner" "$dll" -class "TCPListener.Tests.$class" -noshadow -parallel none 2>&1)
  echo "$out" | grep -v '^\s*$' | grep -vE '^(Received message|[0-9A-Fa-f]{12,}$)'
  total=$(echo "$out" | sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' | tail -n 1)
  if [ -z "$total" ]; then failed=$((failed + 1)); echo "$class: no result"; else
    set -- $total; passed=$((passed + $1 - $2 - $3)); failed=$((failed + $2 + $3)); fi
  rm -rf "$scratch"
done
echo "Tests: $passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
