#!/usr/bin/env bash
# Builds EDI管理工具 and starts it (./run.sh) or its tests (./run.sh test), with the portal replacement
# (stubs/portal.py) as http_proxy and the browser engine stand-in (stubs/mono-webkit) as Mono's WebBrowser engine.
set -e
cd "$(dirname "$0")"
dotnet build tests/tests.csproj -nologo -v q
port=${EDI_PORTAL_PORT:-8765}
python3 stubs/portal.py "$port" 2>portal.log &
portal=$!
trap 'kill $portal' EXIT
until python3 -c "import socket; socket.create_connection(('127.0.0.1', $port))" 2>/dev/null; do sleep 0.2; done
# The program reads password.txt and .imp files in the system's code page, as on a Chinese Windows.
export LANG=zh_CN.GB2312 MONO_BROWSER_ENGINE=webkit MONO_WINFORMS_XIM_STYLE=disabled http_proxy=http://127.0.0.1:$port
if [ "$1" = test ]; then
    mono --debug "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/tests.dll -parallel none "${@:2}"
else
    cd bin/Debug/net48
    mono edi.exe
fi
