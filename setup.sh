#!/usr/bin/env bash
# Sets the machine up once, as root (Debian 12): a 32-bit Mono at /opt/mono32/bin/mono beside the
# machine's own Mono (x86_64 takes i386, aarch64 takes armhf), with 32-bit SQLite and libgdiplus,
# Xvfb for WinForms, and the FTP server the tests talk to. Idempotent.
set -euo pipefail
case "$(uname -m)" in
  x86_64) A=i386 ;;
  aarch64|arm64) A=armhf ;;
  *) echo "no 32-bit Mono recipe for $(uname -m)"; exit 1 ;;
esac
if ! dpkg -s python3-pyftpdlib >/dev/null 2>&1 || ! command -v xvfb-run >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends python3-pyftpdlib xvfb xauth >/dev/null
fi
[ -x /opt/mono32/bin/mono ] && /opt/mono32/bin/mono --version >/dev/null 2>&1 && exit 0
dpkg --add-architecture "$A"
apt-get update -qq
# The machine's Mono (compilers, class libraries, facades, WinForms) and the 32-bit libraries
# that the runtime and its native helpers load. libgdiplus for $A is not co-installable with the
# machine's own, so its .so is taken from the package file, not installed.
DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends \
  mono-complete libgdiplus \
  "libc6:$A" "zlib1g:$A" "libsqlite3-0:$A" "libgssapi-krb5-2:$A" \
  $(apt-cache depends "libgdiplus:$A" | awk '/Depends:/{print $2}') >/dev/null
t=$(mktemp -d)
( cd "$t" && apt-get download -qq "mono-runtime-sgen:$A" "mono-runtime-common:$A" "libgdiplus:$A" 2>/dev/null \
  && for f in *.deb; do dpkg -x "$f" root; done )
rm -rf /opt/mono32 && mkdir -p /opt/mono32/bin /opt/mono32/lib /opt/mono32/etc
cp "$t/root/usr/bin/mono-sgen" /opt/mono32/bin/mono
cp -a "$t"/root/usr/lib/*.so* /opt/mono32/lib/
ln -s /usr/lib/mono /opt/mono32/lib/mono
cp -a "$t/root/etc/mono" /opt/mono32/etc/mono
sed -i 's#target="libgdiplus.so.0"#target="$mono_libdir/libgdiplus.so.0"#' /opt/mono32/etc/mono/config
rm -rf "$t"
/opt/mono32/bin/mono --version | head -1
