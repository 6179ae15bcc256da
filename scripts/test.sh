#!/usr/bin/env bash
# Builds the library and runs every test with dotnet test (xunit on net48, under mono).
source "$(dirname "$0")/setup.sh"
cd "$root"
dotnet build tests/RenvaVik.Tests
build_beep src/bin/Debug/net48 tests/RenvaVik.Tests/bin/Debug/net48
dotnet test tests/RenvaVik.Tests --no-build
