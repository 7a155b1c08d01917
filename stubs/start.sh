#!/bin/bash
# Starts the stand-ins on loopback with the sample data in stubs/data, then the program; closing
# the program stops them. The unit-list stand-ins (main 127.0.0.1:9090, backup 127.0.0.2:9090)
# accept user ID 1 and password 1234. One FTP stand-in runs per controller that is up, on a copy
# of stubs/data/ftp/PORT, so that Switch over does not change the sample data.
set -e
cd "$(dirname "$0")/.."
dotnet build ServerStatusMonitor.slnx
work=$(mktemp -d)
cp -r stubs/data/ftp "$work/"
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$work"' EXIT
for address in 127.0.0.1 127.0.0.2; do
    mono stubs/UnitListServer/bin/Debug/net48/UnitListServer.exe $address 9090 stubs/data/server 1 1234 &
done
for port in 2121 2122 2123; do
    /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p $port -u admin -P '<ftp-password>' -d "$work/ftp/$port" -w &
done
MONO_IOMAP=all mono PELVENO.tools.GUI.ServerStatusMonitor/bin/Debug/net48/PELVENO.tools.GUI.ServerStatusMonitor.exe
