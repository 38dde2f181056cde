#!/bin/bash
# Builds evbelor and starts it under Mono in its output folder, beside h2sdev.xml, the hid2ser.exe
# stand-ins and the winscard stand-in; a hid2ser.ini put in that folder is what it edits.
# Arguments (e.g. "setup") are passed on. Without $DISPLAY it runs under Xvfb.
set -e
root="$(cd "$(dirname "$0")" && pwd)"
dotnet build -nologo -v q -c Debug "$root/src/evbelor.csproj"
cd "$root/src/bin/Debug/net48"
if [ -n "$DISPLAY" ]; then
    exec mono evbelor.exe "$@"
else
    exec xvfb-run -a mono evbelor.exe "$@"
fi
