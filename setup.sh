#!/usr/bin/env bash
# Makes this machine a host for both parts: Mono, GDI+, and a CUPS queue "Tickets" that writes
# each printed page as a PDF under $HOME/PDF. Harmless to run twice.
set -euo pipefail
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libgdiplus cups-daemon cups-client printer-driver-cups-pdf poppler-utils
if ! lpstat -r | grep -q "is running"; then
  cupsd
  for i in $(seq 30); do lpstat -r | grep -q "is running" && break; sleep 1; done
fi
lpadmin -p Tickets -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpoptions -d Tickets
