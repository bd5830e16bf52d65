#!/usr/bin/env bash
# Ends the processes that ./start.sh started, by their ids, and removes their temporary folder.
cd "$(dirname "$0")/.run" 2>/dev/null || exit 0
[ -f pids ] && kill $(cat pids) 2>/dev/null
for pid in $(cat pids 2>/dev/null); do while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done; done
[ -f tmp ] && rm -rf "$(cat tmp)"
rm -f pids tmp
