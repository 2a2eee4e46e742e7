#!/usr/bin/env bash
# Builds the program and runs the tests under Mono: Xvfb for the windows, the pty helper preloaded
# so that SerialPort can open the pty that the drive stand-in serves.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p /tmp/stepdriver-test
gcc -shared -fPIC -o /tmp/stepdriver-test/ptyfix.so "$root/stubs/pty/ptyfix.c" -ldl
export MONO_IOMAP=all LD_PRELOAD=/tmp/stepdriver-test/ptyfix.so
xvfb-run -a dotnet test "$root/tests/StepDriver.Tests" -c Release "$@"
