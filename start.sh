#!/usr/bin/env bash
# Starts the kiosk (timecard/bin/timecard.exe, built by the README's build command) under Mono
# with the stand-ins from stubs/: the zip-code/licence server (reached through http_proxy), the
# browser on PATH, the card file of the card reader. Run it under a display: xvfb-run -a ./start.sh
cd "$(dirname "$0")"
here=$PWD
run=${TIMECARD_RUN:-$here/run}          # registry, card file and logs of this run
mkdir -p timecard/data timecard/temp timecard/html "$run"
export LANG=ja_JP.UTF-8 MONO_IOMAP=all MONO_REGISTRY_PATH="$run/registry"   # a Japanese kiosk: ja-JP dates
# Windows has the time service's keys, which the program reads before writing them (時間合わせ):
# a new registry gets them with Windows' values, or the program takes itself for unprivileged.
w32="$run/registry/LocalMachine/system/currentcontrolset/services/w32time"
if [ ! -d "$w32" ]; then
  mkdir -p "$w32/parameters" "$w32/timeproviders/ntpclient"
  printf '<values>\n<value name="Type"\ntype="string">NTP</value>\n</values>\n' > "$w32/parameters/values.xml"
  printf '<values>\n<value name="SpecialPollInterval"\ntype="int">604800</value>\n</values>\n' > "$w32/timeproviders/ntpclient/values.xml"
fi
export FELICA_CARD_FILE=${FELICA_CARD_FILE:-$run/card.txt}
export IEXPLORE_LOG="$run/iexplore.log" DW_PRINT_FILE="$run/print.txt"
export PATH="$here/stubs/iexplore:$PATH"
# The forms ask for Windows' fonts: IPA Gothic for ＭＳ ゴシック (the clock), DejaVu Sans for MS UI Gothic
# (Japanese glyphs still come from IPA; its own taller lines leave the F1–F4 buttons blank under Mono).
cat > "$run/fonts.conf" <<'CONF'
<?xml version="1.0"?>
<fontconfig>
  <include ignore_missing="yes">/etc/fonts/fonts.conf</include>
  <alias binding="strong"><family>ＭＳ ゴシック</family><prefer><family>IPAGothic</family></prefer></alias>
  <alias binding="strong"><family>MS UI Gothic</family><prefer><family>DejaVu Sans</family></prefer></alias>
</fontconfig>
CONF
export FONTCONFIG_FILE="$run/fonts.conf"
port=${STUB_SERVER_PORT:-8931}
python3 stubs/server/server.py "$port" "$run/server.log" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export http_proxy="http://127.0.0.1:$port" no_proxy=
sleep 1
mono timecard/bin/timecard.exe
