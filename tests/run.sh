#!/usr/bin/env bash
# Builds everything and runs the tests under Xvfb with xunit's console runner. It runs from
# tests/timecard.Tests/bin, so the program (Application.StartupPath must end in bin) finds data/,
# temp/ and html/ beside that folder. Extra arguments go to the runner (e.g. -method NAME).
set -e
cd "$(dirname "$0")/.."
dotnet build timecard.slnx -v q -nologo
bin=tests/timecard.Tests/bin
LANG=ja_JP.UTF-8 MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono $bin/xunit.console.exe $bin/timecard.Tests.dll -noappdomain "$@"
