#!/usr/bin/env bash
# Builds the program and runs it as a user would, on a folder of BLP files made here.
cd "$(dirname "$0")/.." || exit 1
dotnet build src/BLP_Resolution_Checker -o tests/bin -v q --nologo || exit 1
pass=0 fail=0
check() { if grep -qxF -- "$2" <<<"$out"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL $1: no line '$2'"; fi; }
blp() { printf "$1"'\0\0\0\0\0\0\0\0'"$2$3" >"$4"; }
d=$(mktemp -d) && trap 'rm -rf "$d"' EXIT
mkdir "$d/sub"
blp BLP1 '\0\2\0\0' '\100\0\0\0' "$d/good.blp"
blp BLP1 '\54\1\0\0' '\200\0\0\0' "$d/sub/odd.blp"
blp BLP1 '\0\0\0\0' '\20\0\0\0' "$d/zero.blp"
blp BLP2 '\54\1\0\0' '\3\0\0\0' "$d/other.blp"

out=$(tests/bin/BLP_Resolution_Checker "$d" </dev/null)
check folder "Total BLP files checked: 4"
check folder "Valid BLP files: 1"
check folder "Invalid BLP files: 2"
check folder "$d/good.blp is a valid file. Resolution: 512 x 64"
check folder "$d/sub/odd.blp is a broken file. Resolution: 300 x 128"
check folder "$d/zero.blp is a broken file. Resolution: 0 x 16"
grep -q other.blp <<<"$out" && { fail=$((fail + 1)); echo "FAIL folder: BLP2 file listed"; }

out=$(tests/bin/BLP_Resolution_Checker </dev/null)
[ "$out" = "Please drag and drop the folder onto the exe file." ] && pass=$((pass + 1)) || { fail=$((fail + 1)); echo "FAIL no-folder: got '$out'"; }

echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
