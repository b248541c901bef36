#!/usr/bin/env bash
# Builds 52 Pickup and starts it under Mono, with the stand-in game server (stubs/GameServer)
# on a loopback port and http_proxy pointing the game's Internet calls at it. Without a display
# it runs under xvfb-run. Arguments (such as debug1) go to the game.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -v q -nologo
dotnet build stubs/GameServer -v q -nologo
port=${GAMESERVER_PORT:-8642}
mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$port" &
server=$!
trap 'kill $server' EXIT
display=()
[ -n "${DISPLAY:-}" ] || display=(xvfb-run -a)
http_proxy=http://127.0.0.1:$port MONO_IOMAP=all "${display[@]}" mono src/bin/Debug/net48/52Pickup.exe "$@"
