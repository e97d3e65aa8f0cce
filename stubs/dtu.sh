#!/bin/sh
# Stands in for the E850 DTU: a pseudo-terminal at $DTU_PORT that echoes every byte.
# Runs the given command under xvfb-run with it.
dir=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -o "$dir/ptyserial.so" "$dir/ptyserial.c" -ldl || exit 1
socat pty,rawer,link="$dir/dtu.pty" exec:cat &
device=$!
while [ ! -e "$dir/dtu.pty" ]; do sleep 0.1; done
export DTU_PORT="$dir/dtu.pty" LD_PRELOAD="$dir/ptyserial.so"
xvfb-run -a "$@"
status=$?
kill $device
exit $status
