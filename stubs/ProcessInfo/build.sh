#!/usr/bin/env bash
# Builds libProcessInfo.so, the stand-in of the KERNEL32/NTDLL calls that find a process's parent
# (see processinfo.c), into stubs/ProcessInfo/bin/. Branding.csproj copies it beside AdminHelper.exe.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
gcc -std=gnu11 -O2 -Wall -fPIC -shared -fvisibility=hidden -o bin/libProcessInfo.so processinfo.c
