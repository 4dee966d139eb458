#!/usr/bin/env bash
# Builds the launcher and the stand-in main application, then runs the launcher under Mono in a
# fresh folder for each case and checks the files it leaves and what was printed.
set -u
cd "$(dirname "$0")/.."
bin=$(mktemp -d)
dotnet build src -o "$bin" >/dev/null && dotnet build stubs/ImageRecovery -o "$bin" >/dev/null || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
passed=0 failed=0

# Lays out a fresh folder with both programs and enters it.
fresh() { cd "$(mktemp -d)" && cp "$bin/AutoUpdateUtil.exe" "$bin/ImageRecovery.exe" .; }
# Runs the launcher; the substitution waits until the started program has closed the output too.
launch() { printed=$(MONO_IOMAP=all mono AutoUpdateUtil.exe 2>&1); }
check() { if [ "$2" = 0 ]; then passed=$((passed + 1)); echo "ok: $1"; else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
started() { [ "$printed" = "ImageRecovery started" ]; }

fresh; touch update; mkdir sub
echo old > a.dll; echo new > a.dll.upd.pending; echo b > sub/b.dll.upd.pending
launch
[ "$(cat a.dll)" = new ] && [ "$(cat sub/b.dll)" = b ] && [ -z "$(find . -name '*.upd.pending')" ] && [ ! -e update ] && started
check "an update is swapped in, the marker removed and the main application started" $?

fresh
echo old > a.dll; echo new > a.dll.upd.pending
launch
[ "$(cat a.dll)" = old ] && [ "$(cat a.dll.upd.pending)" = new ] && started
check "with no marker the pending files are left and the main application started" $?

fresh; touch update; mkdir c.dll; echo new > c.dll.upd.pending
launch
[ -e update ] && [ -e c.dll.upd.pending ] && [ -z "$printed" ]
check "a failed swap keeps the marker and does not start the main application" $?

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
