#!/bin/bash
# Arranca el cliente: MariaDB y la base de datos GestionRecursos si faltan, compilación y ventana principal.
set -e
cd "$(dirname "$0")"
bash bd.sh GestionRecursos
dotnet build Cliente/Cliente.csproj -v q -nologo
if [ -n "$DISPLAY" ]; then mono Cliente/bin/Debug/net48/Cliente.exe; else xvfb-run -a mono Cliente/bin/Debug/net48/Cliente.exe; fi
