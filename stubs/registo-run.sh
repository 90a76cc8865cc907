#!/bin/sh
# Stand-in for the Windows registry's per-user Run key (HKCU\SOFTWARE\Microsoft\Windows\
# CurrentVersion\Run), which every Windows has and which Opcoes opens for writing on each start.
# Mono keeps its registry as directories under ~/.mono/registry and starts without that key, so
# this script creates it there. It is not part of the program.
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
