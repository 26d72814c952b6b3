#!/usr/bin/env bash
# Builds the program if needed and starts it under Mono, with the stand-in management service's
# processes running, on a virtual display when there is none. Arguments go to the program
# (for example -startup).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PrivacyIconClientGui.slnx -c Release -nologo -v quiet >/dev/null
bin=002_PrivacyIconClientGui/bin/Release/net48
for service in LMS UNS; do
  pgrep -x "$service" >/dev/null || ("$bin/$service" >/dev/null 2>&1 &)
done
export MONO_IOMAP=all
export LD_LIBRARY_PATH="$PWD/$bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a mono "$bin/PrivacyIconClientGui.exe" "$@"
fi
exec mono "$bin/PrivacyIconClientGui.exe" "$@"
