#!/usr/bin/env bash
# Builds every project and runs the tests under Mono; ends with the line "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.sln -nologo -v:q
RUNNER="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$RUNNER" tests/Game.Tests/bin/Debug/net48/Game.Tests.dll -noappdomain -parallel none -xml TestResults.xml "$@" > test-output.txt 2>&1 || true
cat test-output.txt
python3 - <<'PY'
import re, sys
text = open("test-output.txt").read()
m = re.search(r"Total: (\d+), Errors: (\d+), Failed: (\d+), Skipped: (\d+)", text)
if not m:
    sys.exit("no test summary")
total, errors, failed, skipped = map(int, m.groups())
import xml.etree.ElementTree as ET
for test in ET.parse("TestResults.xml").iter("test"):
    if test.get("result") == "Fail":
        print("FAILED", test.get("name"))
        for part in ("message", "stack-trace"):
            node = test.find(".//" + part)
            print("   ", (node.text or "").strip() if node is not None else "")
print(f"{total - failed - skipped - errors} passed, {failed + errors} failed, {skipped} skipped")
sys.exit(1 if failed + errors or total == 0 else 0)
PY
