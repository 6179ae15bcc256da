#!/usr/bin/env bash
# Builds the example and starts it under mono, on the current display or on Xvfb.
source "$(dirname "$0")/setup.sh"
cd "$root"
dotnet build examples/Example
build_beep examples/Example/bin/Debug/net48
# formException's reports go to the report stand-in, through http_proxy.
dotnet build stubs/ReportServer
mono stubs/ReportServer/bin/Debug/net48/ReportServer.exe 8089 "$root/reports.txt" &
pids="$pids $!"
export http_proxy=http://127.0.0.1:8089
mono examples/Example/bin/Debug/net48/Example.exe
