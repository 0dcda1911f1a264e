#!/bin/bash
# Builds the site, starts a copy of it with a fresh database on a free port, runs the tests, stops it.
cd "$(dirname "$0")"
export RUN=$PWD/.run/test SITE=$PWD/.run/test/site
PORT=$(python3 -c "import socket; s=socket.socket(); s.bind(('127.0.0.1',0)); print(s.getsockname()[1])")
./start.sh stop
rm -rf "$SITE" && mkdir -p "$SITE"
if ! ./start.sh "$PORT"; then tail -50 "$RUN/mono.log"; ./start.sh stop; exit 1; fi
SITE_URL=http://localhost:$PORT SITE_DIR=$SITE dotnet test tests/Web.Tests/Web.Tests.csproj -nologo "$@" | tee "$RUN/test.log"
rc=${PIPESTATUS[0]}
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "$RUN/test.log"
./start.sh stop
exit $rc
