#!/bin/bash
# Builds every assembly and lays out dist/ (bin, conf, addins, template) as the program expects.
# "bash build.sh test" also runs the tests and ends with one line "N passed, N failed".
set -eo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)

dotnet build Fenvevo.slnx -c Release -nologo -v q -clp:ErrorsOnly

rm -rf dist
mkdir -p dist/bin dist/conf dist/addins dist/template
cp -r src/Main/bin/Release/net48/. dist/bin/
# The stand-in updater, started by Help > update check from the program's folder.
cp stubs/UpdateGarvezo/bin/Release/net48/UpdateGarvezo.exe dist/bin/
cp conf/log4net.config dist/conf/
for addin in src/*/*.addin; do
    module=$(basename "$addin" .addin)
    mkdir -p "dist/addins/$module"
    cp "$addin" "dist/addins/$module/"
done
# The template database is made from the schema script; no binary database is committed.
sed "s|@DATABASE@|$ROOT/dist/template/garvezo.gdb|" template/garvezo.sql > dist/template/garvezo.tmp.sql
isql-fb -q -i dist/template/garvezo.tmp.sql
rm dist/template/garvezo.tmp.sql

if [ "$1" = "test" ]; then
    # Each test class runs in a process of its own: the add-in tree and the program's services
    # are process-wide, and a class that loads the whole program must not meet another's tree.
    RUNNER=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
    : > /tmp/fenvevo-tests.log
    status=0
    for file in tests/Fenvevo.Tests/*Tests.cs; do
        class=Fenvevo.Tests.$(basename "$file" .cs)
        MONO_IOMAP=all timeout 600 xvfb-run -a mono "$RUNNER" tests/Fenvevo.Tests/bin/Release/net48/Fenvevo.Tests.dll \
            -noshadow -class "$class" 2>&1 | tee -a /tmp/fenvevo-tests.log || status=1
    done
    awk '/Total: [0-9]+/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t += $(i+1); if ($i == "Failed:") f += $(i+1); if ($i == "Errors:") e += $(i+1); if ($i == "Skipped:") s += $(i+1) } }
         END { printf "%d passed, %d failed\n", t - f - s, f + e }' /tmp/fenvevo-tests.log
    exit $status
fi
