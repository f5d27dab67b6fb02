#!/usr/bin/env bash
# Lays out the host's file system as the device shows it to the game: /Application is this
# checkout's Application/ folder and /Documents the writable folder. Then runs the command given.
set -e
here=$(cd "$(dirname "$0")" && pwd)
ln -sfn "$here/Application" /Application
mkdir -p /Documents
exec "$@"
