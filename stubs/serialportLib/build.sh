#!/usr/bin/env bash
# Builds libserialportLib.so, the stand-in of the product's native serialportLib.dll with its
# stand-in phones, into stubs/serialportLib/bin/, next to the phones' first contents file.
# App.ModuleCore.csproj copies both beside App.ModuleCore.dll, where Mono finds them.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
gcc -std=gnu11 -O2 -Wall -Wno-format-truncation -fPIC -shared -fvisibility=hidden -o bin/libserialportLib.so \
    serialportLib.c phone.c sms.c obex.c load.c -ldl -lpthread
cp standin-phone.txt bin/standin-phone.txt
