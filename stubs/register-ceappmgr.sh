#!/usr/bin/env bash
# Stand-in for installing the WinCE Application Manager: writes Mono's registry key
# HKLM\Software\Microsoft\Windows\CurrentVersion\App Paths\CEAppMgr.exe with its default value
# set to the built stand-in's absolute path. Mono keeps the key under $MONO_REGISTRY_PATH
# (default /etc/mono/registry). Usage: register-ceappmgr.sh [PATH/TO/CEAppMgr.exe]
set -eu
exe=$(realpath "${1:-$(dirname "$0")/CEAppMgr/bin/Debug/net48/CEAppMgr.exe}")
[ -f "$exe" ] || { echo "no CEAppMgr.exe at $exe: build it first" >&2; exit 1; }
key="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/windows/currentversion/app paths/ceappmgr.exe"
mkdir -p "$key"
printf '<values>\n<value name=""\ntype="string">%s</value>\n</values>\n' "$exe" > "$key/values.xml"
echo "registered $exe"
