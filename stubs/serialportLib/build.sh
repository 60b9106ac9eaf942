#!/usr/bin/env bash
# Builds libserialportLib.so, the stand-in of the product's native serialportLib.dll with its
# stand-in phones, into stubs/serialportLib/bin/. App.ModuleCore.csproj copies it beside
# App.ModuleCore.dll, with the phones' first contents (standin-phone.txt), where Mono finds them.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
gcc -std=gnu11 -O2 -Wall -Wno-format-truncation -fPIC -shared -fvisibility=hidden -o bin/libserialportLib.so \
    serialportLib.c phone.c sms.c obex.c load.c appmode.c syncat.c -ldl -lpthread
