#!/bin/bash
# Builds the program, prepares a run (the sample inventory in run/databases/Sample, app.ini's
# DatabasePath pointing at it) and starts the program under Mono on the current DISPLAY.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build 002_TeldevexHeurekaMobileApplication -v q -nologo
bin=002_TeldevexHeurekaMobileApplication/bin/Debug/net48
databases="$PWD/run/databases"
mkdir -p "$databases/Sample"
[ -f "$databases/Sample/Inventory.sdf" ] || sqlite3 "$databases/Sample/Inventory.sdf" < 001_TeldevexHeurekaMobileDataBaseLay/Database/Inventory.sql
export MONO_IOMAP=all
export MONO_HELP_VIEWER="${MONO_HELP_VIEWER:-xdg-open}"
if [ ! -f "$bin/app.ini" ]; then
  # IniFile writes the default app.ini beside the program on first use; only DatabasePath changes.
  csharp -r:"$bin/Teldevex.Heureka.Mobile.BusinessLayer.dll" \
    -e 'new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files.IniFile().GetValue("DatabasePath");' > /dev/null
  sed -i "s#^DatabasePath=.*#DatabasePath=$databases/#" "$bin/app.ini"
fi
# The program finds the instruments' ports (COM8, ...) in the working directory.
mkdir -p run && cd run
exec mono ../$bin/HeuInventory.exe
