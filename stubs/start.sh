#!/usr/bin/env bash
# Starts the program against the drive stand-in: builds it, makes a serial cable from a socat
# pty pair, serves one end with stubs/drive/drive.py and opens the program on the other with the
# pty helper preloaded. Extra arguments go to the program (a .dpro to open).
# DRIVE_SEED=file picks another register seed; without a display it runs under xvfb-run.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
out="$root/src/bin/Release/net48"
run=${STEPDRIVER_RUN:-/tmp/stepdriver}
mkdir -p "$run"
dotnet build "$root/src/StepDriver.csproj" -c Release -v q -nologo >/dev/null
gcc -shared -fPIC -o "$run/ptyfix.so" "$root/stubs/pty/ptyfix.c" -ldl
mcs -nologo -target:winexe -r:System.Windows.Forms -out:"$out/FM_Update.exe" "$root/stubs/updater/FM_Update.cs"
socat pty,raw,echo=0,link="$run/COM5" pty,raw,echo=0,link="$run/drive" & socat_pid=$!
for i in $(seq 50); do [ -e "$run/drive" ] && [ -e "$run/COM5" ] && break; sleep 0.1; done
python3 "$root/stubs/drive/drive.py" "$run/drive" "${DRIVE_SEED:-$root/stubs/drive/seed.txt}" > "$run/drive.log" 2>&1 & drive_pid=$!
trap 'kill $drive_pid $socat_pid 2>/dev/null' EXIT
# The serial-port dialog lists /dev/ttyUSB*; the port search opens "COM5" relative to the folder.
ln -sf "$(readlink -f "$run/COM5")" /dev/ttyUSB-COM5 2>/dev/null || true
ln -sf "$run/COM5" "$out/COM5"
echo "drive stand-in log: $run/drive.log"
cd "$out"
export MONO_IOMAP=all LD_PRELOAD="$run/ptyfix.so"
# A language change restarts the program from itself: wait for that instance too.
run_program='mono StepDriver.exe "$@"; while pgrep -f "$PWD/StepDriver.exe" >/dev/null; do sleep 1; done'
if [ -n "$DISPLAY" ]; then bash -c "$run_program" _ "$@"; else xvfb-run -a bash -c "$run_program" _ "$@"; fi
