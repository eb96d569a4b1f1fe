#!/bin/sh
# Stand-in for the Windows time zone ids: the code names "Pacific Standard Time", which Mono
# only knows by IANA ids. Lays out a zoneinfo folder for TZDIR in $1: this system's zones plus
# "Pacific Standard Time" (America/Vancouver), listed in its zone.tab. Safe to run again.
set -e
dir=$1
mkdir -p "$dir"
for f in /usr/share/zoneinfo/*; do
    [ "${f##*/}" = zone.tab ] || ln -sfn "$f" "$dir/"
done
cp -f /usr/share/zoneinfo/America/Vancouver "$dir/Pacific Standard Time"
{ cat /usr/share/zoneinfo/zone.tab; printf 'CA\t+4916-12307\tPacific Standard Time\n'; } > "$dir/zone.tab"
