#!/usr/bin/env bash
# Builds the example and starts it under mono, on the current display or on Xvfb.
source "$(dirname "$0")/setup.sh"
cd "$root"
dotnet build examples/Example
build_beep examples/Example/bin/Debug/net48
mono examples/Example/bin/Debug/net48/Example.exe
