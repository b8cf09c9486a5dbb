#!/usr/bin/env bash
# Builds all projects and runs the tests under Mono. WinForms tests need DISPLAY (Xvfb).
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build SyvoLia.sln -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# the tests keep their stored settings (Mono's registry under the home folder) apart from the user's, fresh each run
rm -rf tests/bin/home && mkdir -p tests/bin/home
HOME="$PWD/tests/bin/home" mono "$runner" tests/bin/Debug/net48/SyvoLia.Tests.dll -noshadow -xml tests/bin/results.xml
python3 -c "import xml.etree.ElementTree as E; a=E.parse('tests/bin/results.xml').getroot().find('assembly'); print('tests: %s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors'))))"
