#!/usr/bin/env bash
# Builds the simulator and runs it under Mono in run/, where run/C:/ProgramData is a copy of the
# shipped ProgramData made on the first start, so the saved state lasts between runs.
set -eu
cd "$(dirname "$0")"
dotnet build src -c Release -nologo -v q
mkdir -p "run/C:"
[ -d "run/C:/ProgramData" ] || cp -r ProgramData "run/C:/"
cd run && MONO_IOMAP=all exec mono ../src/bin/Release/net48/TCPListener.exe
