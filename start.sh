#!/usr/bin/env bash
# Starts DrareVo under Mono on the current display: builds it if needed, lays out the time zones the
# stand-ins need, creates the database from src/Prawn.sql when it is missing, then runs DrareVo.exe.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/src/DrareVo.csproj" --nologo -v q
export TZDIR="${TZDIR:-$here/.tz}"
bash "$here/stubs/zoneinfo.sh" "$TZDIR"
db="${XDG_CONFIG_HOME:-$HOME/.config}\\DrareVo\\Prawn.1.accdb"
[ -f "$db" ] || sqlite3 "$db" < "$here/src/Prawn.sql"
[ -z "${ITRAC_DIR:-}" ] || mkdir -p "$ITRAC_DIR/inbox" "$ITRAC_DIR/outbox"
exec mono "$here/src/bin/Debug/net48/DrareVo.exe"
