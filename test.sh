#!/usr/bin/env bash
# Builds the plug-in, the host stand-in, the example and the tests, then runs the tests under Mono.
set -e
cd "$(dirname "$0")"
dotnet build example/Example.csproj -nologo -v q
dotnet build tests/Tests.csproj -nologo -v q
MONO_IOMAP=all xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow "$@"
