#!/usr/bin/env bash
# Stand-in for starting the Unity player: builds, starts the server stand-in, runs the Player on this stdin, stops the server.
ROOT="$(cd "$(dirname "$0")/../.." && pwd)"
REPLIES="$(realpath "${1:-$ROOT/stubs/GameServer/replies.json}")"
cd "$ROOT" || exit 1
# PlayerPrefs folder: the caller's GAME_DATA_PATH, else a fresh one for this run.
[ -n "$GAME_DATA_PATH" ] || { export GAME_DATA_PATH="$(mktemp -d)"; FRESH=$GAME_DATA_PATH; }
BUILD=$(dotnet build Game.slnx -v q -nologo 2>&1) || { echo "$BUILD" >&2; exit 1; }
LOG=$(mktemp)
# The server runs until its standard input ends: fd 3 holds that pipe open for this script's life.
exec 3> >(exec dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --replies "$REPLIES" \
    --data stubs/GameServer/data --port 47310 --http-port 47311 > "$LOG" 2>&1)
SERVER=$!
tail -n +1 -f "$LOG" >&2 3>&- &
TAIL=$!
trap 'kill $SERVER $TAIL 2>/dev/null; rm -rf "$LOG" $FRESH' EXIT
for i in $(seq 100); do
    grep -q listening "$LOG" && break
    kill -0 $SERVER 2>/dev/null || exit 1
    sleep 0.1
done
dotnet stubs/Player/bin/Debug/net10.0/Player.dll 3>&-
