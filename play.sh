#!/usr/bin/env bash
# Starts the game: builds, runs the server stand-in on 127.0.0.1:5080 (arguments go to it, e.g. --maintenance, --must-update)
# and the player with GAME_HOST pointing the game at it. Commands are read from standard input.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.sln -nologo -v:q > /dev/null
PORT="${GAME_PORT:-5080}"
# --start SCENE (first) loads that scene first instead of LoginPage, e.g. the legacy StartScreen.
START=()
if [ "${1:-}" = "--start" ]; then
	START=("$2")
	shift 2
fi
mono stubs/GameServer/bin/Debug/net48/GameServer.exe --port "$PORT" --forever "$@" < /dev/null &
SERVER=$!
trap 'kill $SERVER 2>/dev/null || true' EXIT
sleep 1
GAME_HOST="http://127.0.0.1:$PORT" mono player/bin/Debug/net48/Player.exe "${START[@]}"
