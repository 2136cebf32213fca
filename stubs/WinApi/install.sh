#!/bin/bash
# Lays the WinApi stand-in next to the given assemblies: builds libwinapi.so into DIR and writes
# the dllmap config for each ASSEMBLY (e.g. ConsoleApplication1.exe, AnswerCtl.dll).
# usage: install.sh DIR ASSEMBLY...
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=$1; shift
gcc -shared -fPIC -O2 -o "$dir/libwinapi.so" "$here/winapi.c"
for assembly in "$@"; do cp "$here/WinApi.config" "$dir/$assembly.config"; done
