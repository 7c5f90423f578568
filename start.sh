#!/usr/bin/env bash
# Starts the server stand-in (stubs/GameServer) in the background and the player (stubs/UnityPlayer)
# in the foreground; the player reads its commands from standard input. Arguments go to the player
# (e.g. --data DIR for a fresh account folder).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.slnx -nologo -v q >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll </dev/null >/tmp/game-server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/18080) 2>/dev/null && break; sleep 0.1; done
dotnet stubs/UnityPlayer/bin/Debug/net10.0/UnityPlayer.dll "$@"
