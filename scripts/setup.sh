# Sourced by test.sh and example.sh: installs the Debian packages the library needs here and
# gives it a display.
set -e
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
packages="mono-complete xvfb xauth unixodbc odbc-postgresql libsqliteodbc postgresql gcc"
missing=""
for p in $packages; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
fi

export MONO_IOMAP=all
# Processes started here, ended when the script exits.
pids=""
cleanup() {
  declare -F stop_services >/dev/null && stop_services
  [ -n "$pids" ] && kill $pids 2>/dev/null
  return 0
}
trap cleanup EXIT
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :77 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
  pids="$pids $!"
  export DISPLAY=:77
  sleep 1
fi

# The speaker stand-in for Kernel32's Beep (stubs/Kernel32), found through RenvaVik.dll.config.
build_beep() {
  for dir in "$@"; do
    gcc -shared -fPIC -O2 -o "$dir/libkernel32beep.so" "$root/stubs/Kernel32/beep.c"
  done
}
